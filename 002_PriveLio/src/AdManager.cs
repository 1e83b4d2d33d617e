/*
 * The game's ad wrapper: banner and interstitials run between Run and Stop, and rewarded videos
 * are asked for by zone. No ad network is joined, so no banner or interstitial is ever shown (no
 * impressions, no banner height) and an asked-for video plays at once and completes. Each step
 * is logged.
 */
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	bool running;
	float interstitialFreeUntil;
	int impressionCount;

	public int ImpressionCount
	{
		get { return impressionCount; }
	}

	public void Run(int appKey)
	{
		running = true;
		Debug.Log("AdManager.Run " + appKey);
	}

	public void Stop()
	{
		running = false;
		Debug.Log("AdManager.Stop");
	}

	public void SkipInterstitial(int seconds)
	{
		interstitialFreeUntil = Time.realtimeSinceStartup + seconds;
	}

	public static bool IsPossibleToShowVideo()
	{
		return true;
	}

	public static void ShowVideo(string zone, Action<bool> done)
	{
		Debug.Log("AdManager.ShowVideo " + zone);
		if (done != null) done(true);
	}

	public static float GetBannerHeightInPixel()
	{
		return 0f;
	}
}
