/*
 * Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): Init completes at once and calls
 * back, ActivateApp needs an initialized SDK, and a login request signs a local user in at once:
 * IsLoggedIn turns true and the request calls back with a result that is not cancelled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
	}

	public interface ILoginResult : IResult
	{
	}

	public static class FB
	{
		private static bool initialized;

		public static bool IsInitialized
		{
			get { return initialized; }
		}

		public static bool IsLoggedIn { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			initialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>Logs the app activation event, which only an initialized SDK can send.</summary>
		public static void ActivateApp()
		{
			if (!initialized) Debug.LogError("FB.ActivateApp: FB.Init() has not been called");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			IsLoggedIn = true;
			if (callback != null) callback(new LoginResult());
		}

		private class LoginResult : ILoginResult
		{
			public override string ToString()
			{
				return "Facebook login: signed in";
			}
		}
	}
}
