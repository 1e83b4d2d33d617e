/*
 * The sign-in service (Google Play Games), carried by Platform.Info and reached as
 * Context.SocialPlatformBase: sign in and out, the platform's leaderboard and achievement screens,
 * and the platform id of a generic reverse-DNS id.
 */
using System;
using UnityEngine;
using GooglePlayGames;

namespace PriveLio
{
	public class SocialPlatformContext : MonoBehaviour
	{
		public bool Authenticated
		{
			get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
		}

		public void Authenticate(Action<bool> done)
		{
			PlayGamesPlatform.Instance.Authenticate(done);
		}

		public void UnAuthenticate()
		{
			PlayGamesPlatform.Instance.SignOut();
		}

		public void ShowLeaderboardUI()
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}

		public void ShowAchievementsUI()
		{
			PlayGamesPlatform.Instance.ShowAchievementsUI();
		}

		/// <summary>
		/// No table maps generic ids to the console's ids here, so an id is its own platform id.
		/// </summary>
		public string GetSocialKey(string genericId)
		{
			return genericId;
		}
	}
}
