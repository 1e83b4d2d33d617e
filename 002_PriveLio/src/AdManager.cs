/*
 * The game's ad wrapper over Google Mobile Ads: Run asks for the banner and an interstitial, and
 * Stop takes the banner away; while running, each Unity scene loaded shows the interstitial loaded
 * (then asks for the next), unless SkipInterstitial keeps them off for a while, and ImpressionCount
 * counts those shown; rewarded videos are asked for by zone (the video's ad unit), and done tells
 * whether the player watched to the reward.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdManager : MonoBehaviour
{
	static BannerView banner;
	InterstitialAd interstitial;
	bool running;
	float interstitialFreeUntil;
	int impressionCount;

	public int ImpressionCount
	{
		get { return impressionCount; }
	}

	void Awake()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	public void Run(int appKey)
	{
		running = true;
		Debug.Log("AdManager.Run " + appKey);
		if (banner == null)
		{
			banner = new BannerView("banner", AdSize.SmartBanner, AdPosition.Bottom);
			banner.LoadAd(new AdRequest());
		}
		if (interstitial == null)
			RequestInterstitial();
	}

	void RequestInterstitial()
	{
		interstitial = new InterstitialAd("interstitial");
		interstitial.LoadAd(new AdRequest());
	}

	void OnSceneLoaded(UnityEngine.SceneManagement.Scene loaded, LoadSceneMode mode)
	{
		if (!running || Time.realtimeSinceStartup < interstitialFreeUntil || !interstitial.IsLoaded())
			return;

		interstitial.Show();
		++impressionCount;
		Debug.Log("AdManager.ShowInterstitial " + impressionCount);
		RequestInterstitial();
	}

	public void Stop()
	{
		running = false;
		Debug.Log("AdManager.Stop");
		if (banner != null)
		{
			banner.Destroy();
			banner = null;
		}
	}

	public void SkipInterstitial(int seconds)
	{
		interstitialFreeUntil = Time.realtimeSinceStartup + seconds;
	}

	public static bool IsPossibleToShowVideo()
	{
		if (!RewardBasedVideoAd.Instance.IsLoaded())
		{
			RewardBasedVideoAd.Instance.LoadAd(new AdRequest(), "rvzone");
		}
		return RewardBasedVideoAd.Instance.IsLoaded();
	}

	public static void ShowVideo(string zone, Action<bool> done)
	{
		Debug.Log("AdManager.ShowVideo " + zone);
		if (!IsPossibleToShowVideo())
		{
			PriveLio.Platform.SafeCallback(done, false);
			return;
		}

		RewardBasedVideoAd video = RewardBasedVideoAd.Instance;

		bool rewarded = false;
		EventHandler<Reward> onRewarded = (sender, reward) => rewarded = true;
		EventHandler<EventArgs> onClosed = null;
		onClosed = (sender, args) =>
		{
			video.OnAdRewarded -= onRewarded;
			video.OnAdClosed -= onClosed;
			video.LoadAd(new AdRequest(), zone);
			PriveLio.Platform.SafeCallback(done, rewarded);
		};
		video.OnAdRewarded += onRewarded;
		video.OnAdClosed += onClosed;
		video.Show();
	}

	public static float GetBannerHeightInPixel()
	{
		return banner != null ? banner.GetHeightInPixels() : 0f;
	}
}
