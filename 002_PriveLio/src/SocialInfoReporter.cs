/*
 * Reports the player's progress to the sign-in service: an achievement's percent, the
 * leaderboard, and every achievement at once.
 */
using System;
using GooglePlayGames;

public static class SocialInfoReporter
{
	public static void ReportProgress(int percent, string key, Action<bool> done)
	{
		PlayGamesPlatform.Instance.ReportProgress(key, percent, done);
	}

	public static void SyncLeaderBoard()
	{
		LeaderBoardReporter.SyncLeaderBoard();
	}

	public static void SyncAchievements()
	{
		AchievementReporter.SyncAchievement(false);
	}
}
