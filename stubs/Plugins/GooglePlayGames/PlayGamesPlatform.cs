/*
 * Stand-in for the Google Play Games sign-in service (GooglePlayGames.PlayGamesPlatform): signing
 * in signs a local player in at once and answers true, signing out signs out. A reported score or
 * achievement progress is kept (the best one per leaderboard or achievement) and answered true,
 * and the leaderboard and achievement screens print what was reported; each call is logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();

		bool signedIn;
		readonly SortedDictionary<string, double> scores = new SortedDictionary<string, double>(StringComparer.Ordinal);
		readonly SortedDictionary<string, double> achievements = new SortedDictionary<string, double>(StringComparer.Ordinal);

		public bool IsAuthenticated() { return signedIn; }

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			Debug.Log("PlayGamesPlatform.Authenticate: signed in");
			if (callback != null) callback(true);
		}

		public void SignOut()
		{
			signedIn = false;
			Debug.Log("PlayGamesPlatform.SignOut: signed out");
		}

		public void ShowLeaderboardUI() { Debug.Log("PlayGamesPlatform.ShowLeaderboardUI: " + Shown(scores, "")); }

		public void ShowAchievementsUI() { Debug.Log("PlayGamesPlatform.ShowAchievementsUI: " + Shown(achievements, "%")); }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Keep(achievements, achievementID, progress, callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Keep(scores, board, score, callback);
		}

		static void Keep(SortedDictionary<string, double> kept, string id, double value, Action<bool> callback)
		{
			double old;
			kept[id] = kept.TryGetValue(id, out old) ? Math.Max(old, value) : value;
			if (callback != null) callback(true);
		}

		static string Shown(SortedDictionary<string, double> kept, string unit)
		{
			return kept.Count == 0 ? "nothing reported" : string.Join(", ", kept.Select(p => p.Key + " " + p.Value + unit));
		}
	}
}
