/*
 * Stand-in for the names of the Google Mobile Ads SDK that the game's own ad-client interfaces
 * (002_PriveLio/src/GoogleMobileAds) use: the ad request and the two event-argument types, and the
 * InMobi and IronSource mediation namespaces they import. Nothing loads an ad through them.
 */
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}
}

namespace GoogleMobileAds.Api.Mediation.InMobi
{
	internal static class NamespaceMarker
	{
	}
}

namespace GoogleMobileAds.Api.Mediation.IronSource
{
	internal static class NamespaceMarker
	{
	}
}
