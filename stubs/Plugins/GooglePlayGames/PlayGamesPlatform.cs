/*
 * Stand-in for the Google Play Games sign-in service (GooglePlayGames.PlayGamesPlatform): no
 * account is ever signed in, so signing in and every report answer false, and the leaderboard and
 * achievement screens do not open; each call is logged.
 */
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();

		public bool IsAuthenticated() { return false; }

		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("PlayGamesPlatform.Authenticate: not signed in");
			if (callback != null) callback(false);
		}

		public void SignOut() { }

		public void ShowLeaderboardUI() { Debug.Log("PlayGamesPlatform.ShowLeaderboardUI: not signed in"); }

		public void ShowAchievementsUI() { Debug.Log("PlayGamesPlatform.ShowAchievementsUI: not signed in"); }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
	}
}
