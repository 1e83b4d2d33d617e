/*
 * Limits rewarded video ads to TOTAL_ADREWARD rewards per calendar day, using a date string and a
 * count kept in PlayerPrefs. IsAdInterstitialReward decides whether an ad may be offered and
 * resets the count once the stored date is a day or more old. ShowVideoAds plays the "rvzone"
 * video, and on success SetRewardCount increments the count before the callback runs. Each
 * decision and outcome is logged through DWATTHelper.
 */
using System;
using UnityEngine;
using static PriveLio.Context;

public static class RewardAd
{
    public static int TOTAL_ADREWARD = 3;

    public static bool IsAdInterstitialReward(string popupName)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else if (AdManager.IsPossibleToShowVideo() == false)
        {
            DWATTHelper.logEvent("VideoAds", popupName, "RequestFail");
            return false;
        }

        bool b = false;

        // 광고를 본 날짜
        var dayString = PlayerPrefs.GetString("ADREWARD_TIME_L2" , "NONE");

        // 광고를 몇번 봤는지
        var cnt = PlayerPrefs.GetInt("ADREWARD_COUNT_L2" , 0);


        // On first use only the date is stored and the count keeps its default of 0.
        if (dayString.Equals("NONE"))
        {
            PlayerPrefs.SetString("ADREWARD_TIME_L2", DateTime.Now.ToString("yyyy/MM/dd"));
            PlayerPrefs.Save();

            b = true;
        }
        else
        {
            // The stored string has no time, so it parses as midnight; any time on a later day
            // gives Days of 1 or more and resets the count.
            System.TimeSpan dayOffset = DateTime.Now - DateTime.Parse(dayString);

            if (dayOffset.Days > 0)
            {
                PlayerPrefs.SetString("ADREWARD_TIME_L2", DateTime.Now.ToString("yyyy/MM/dd"));
                PlayerPrefs.SetInt("ADREWARD_COUNT_L2", 0);

                PlayerPrefs.Save();
                b = true;
            }
            else if (cnt < TOTAL_ADREWARD)
            {
                b = true;
            }
            else
            {
                b = false;
            }
        }

        if (b)
            DWATTHelper.logEvent("VideoAds", popupName, "Show");
        else
            DWATTHelper.logEvent("VideoAds", popupName, "Hide");

        return b;
    }

    public static void SetRewardCount()
    {
        // A missing key reads as 0, so the first reward stores 1.
        int count = PlayerPrefs.GetInt("ADREWARD_COUNT_L2");
        ++count;

        PlayerPrefs.SetInt("ADREWARD_COUNT_L2", count);
        PlayerPrefs.Save();
    }

    public static void ShowVideoAds(string popupName,Action<bool> callback = null)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            callback?.Invoke(false);
            return;
        }

        // Click is logged only when a video is available, but ShowVideo is called either way.
        if (AdManager.IsPossibleToShowVideo())
            DWATTHelper.logEvent("VideoAds", popupName, "Click");

        AdManager.ShowVideo("rvzone", (result) =>
        {
            Debug.Log("ShowVideo Callback : " + result);

            if (result )
            {
                DWATTHelper.logEvent("VideoAds", popupName, "Recive");
                // The daily count grows only when the video reports success.
                SetRewardCount();
          
                callback?.Invoke(true);
            }
            else
            {
                DWATTHelper.logEvent("VideoAds", popupName, "Fail");
                callback?.Invoke(false);
            }
        });
    }
}
