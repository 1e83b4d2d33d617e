/*
 * Static holder of shared service references that any code can reach through Context. Each field
 * keeps one instance of a platform, social or helper type, assigned and used elsewhere.
 */
using PriveLio;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using GoogleMobileAds.Common.Mediation.InMobi;
using GoogleMobileAds.Common.Mediation.IronSource;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;

namespace PriveLio
{
	/// <summary>
	/// A static class cannot be instantiated. Its fields are public and not readonly, so any caller
	/// may read or replace them.
	/// </summary>
	public static class Context
	{
		public static PlatformContext BMPlatform;
		public static UncleBillContext UncleBill;
		public static SocialPlatformContext SocialPlatformBase;
		public static FlurryHelper Flurry;
		public static DWATTHelper DWATT;
		public static AdManager AdManager;
		public static AppsFlyerManager AppsFlyerHelper;
	}
}
