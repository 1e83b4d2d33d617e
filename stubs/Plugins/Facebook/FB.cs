/*
 * Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): Init completes at once and calls
 * back, ActivateApp needs an initialized SDK, and sign-in answers not signed in: a login request
 * calls back with a cancelled result and IsLoggedIn stays false.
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

		public static bool IsLoggedIn
		{
			get { return false; }
		}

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
			if (callback != null) callback(new LoginResult());
		}

		private class LoginResult : ILoginResult
		{
			public override string ToString()
			{
				return "Facebook login cancelled: not signed in";
			}
		}
	}
}
