/*
 * Puts the player's total stars on the sign-in service's leaderboard.
 */
using GooglePlayGames;
using PriveLio;

public static class LeaderBoardReporter
{
	public static void SyncLeaderBoard()
	{
		PlayGamesPlatform.Instance.ReportScore(Data.Root.Data.TotalStarCount, Context.SocialPlatformBase.GetSocialKey("leaderboard.stars"), null);
	}
}
