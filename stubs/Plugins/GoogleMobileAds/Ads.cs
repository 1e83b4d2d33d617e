/*
 * Stands in for the Google Mobile Ads SDK's banner (BannerView), interstitial (InterstitialAd) and
 * rewarded video (RewardBasedVideoAd), which the game's AdManager uses. No ad network answers here:
 * a banner request gets no fill, so no banner shows and it has no height; an interstitial loads at
 * once and, shown, closes at once, used up; a rewarded video loads at once, and shown on request
 * it plays to its end at once, rewards the player and closes.
 */
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class Reward : EventArgs
	{
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		/// <summary>No network fills the request: the banner stays empty.</summary>
		public void LoadAd(AdRequest request) { }

		/// <summary>The height of the banner shown: none is.</summary>
		public float GetHeightInPixels() { return 0f; }

		public void Destroy() { }
	}

	public class InterstitialAd
	{
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		/// <summary>The loaded ad shows and closes at once; an interstitial shows once.</summary>
		public void Show() { loaded = false; }
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		bool loaded;

		public static RewardBasedVideoAd Instance
		{
			get { return instance ?? (instance = new RewardBasedVideoAd()); }
		}

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
