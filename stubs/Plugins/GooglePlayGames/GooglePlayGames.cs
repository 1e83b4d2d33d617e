/*
 * Stand-in for the names of the Google Play Games plugin and its Android binding
 * (Com.Google.Android.Gms) that the game's own interface files (002_PriveLio/src/GooglePlayGames,
 * 002_PriveLio/src/com/Google) use. They are types only: nothing signs in through them.
 */
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
	}

	public enum CommonStatusCodes
	{
	}

	public class PlayerStats
	{
	}

	public enum Gravity
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class TokenClient
	{
	}

	public class PlatformConfiguration
	{
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public class GoogleApiClient
	{
	}

	public class PendingResult<R>
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject
	{
	}

	public class PlayerStats
	{
	}
}
