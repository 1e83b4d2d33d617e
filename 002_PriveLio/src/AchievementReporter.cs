/*
 * Reports star-count and theme-unlock achievements to the social platform and remembers each
 * confirmed report in PlayerPrefs, so it is sent once unless forced. SyncAchievement runs both
 * checks. Star thresholds are walked in ascending order, and theme ids pass through an allow-list
 * before a key is built. A local flag is written only inside the success callback, so a failed or
 * unanswered report is sent again on the next sync.
 */
using UnityEngine;
using System.Collections.Generic;
using static PriveLio.Context;
using System;
using PriveLio;

public class AchievementReporter
{
    private static Dictionary<string, int> ask;

    /// <summary>
    /// Must stay in ascending order, because the star-count report stops at the first threshold
    /// above the player's total.
    /// </summary>
    private static int[] starCounts = new int[]
    {
        20,
        50,
        100,
        150,
        200,
        250,
        300,
        400,
        500,
        600,
        700,
        800,
        900,
        1000,
        1100,
        1200,
        1300,
        1400,
        1500,
        1600,
        1700
    };

    public static void SyncAchievement(bool isForce)
    {
        ReportProgressStarCount(isForce);
        ReportProgressUnlockThemes(isForce);
    }

    public static void ReportProgressStarCount(bool isForce)
    {
        int starCount = Data.Root.Data.TotalStarCount;

        // E.g. a total of 120 reports 20, 50 and 100, then returns at 150 without looking further.
        for (int i = 0, max = starCounts.Length; i < max; ++i)
        {
            if (starCount < starCounts[i])
            {
                return;
            }

            // Local flag key per threshold, e.g. STARCOUNT100; 1 means the platform accepted the
            // report.
            string plStarCountKey = "STARCOUNT" + starCounts[i];

            // isForce resends thresholds already flagged, which lets a sync repair the platform's
            // state.
            if (isForce || PlayerPrefs.GetInt(plStarCountKey, 0) == 0)
            {
                string starCountKey = SocialPlatformBase.GetSocialKey("com.privelio.ap.lollipop2match3.achievement." + starCounts[i] + "stars");

                // 스타수
                SocialInfoReporter.ReportProgress(100, starCountKey, (success) =>
                {
                    if (success)
                    {
                        PlayerPrefs.SetInt(plStarCountKey, 1);
                        PlayerPrefs.Save();
                    }
                });
            }
        }
    }

    public static void ReportProgressUnlockThemes(bool isForce)
    {
        Data.Theme[] themes = Data.Root.Data.themes;

        // The loop starts at index 1, so the first theme is never reported from here.
        for (int i = 1, max = themes.Length; i < max; ++i)
        {
            if (themes[i].record.IsOpened)
            {
                ReportProgressUnlockTheme(isForce,themes[i].id);
            }
        }
    }

    /// <summary>
    /// Acts as an allow-list: a listed id comes back unchanged, upper-cased on request. Any other
    /// id, including one with different casing or null, becomes empty, because the switch compares
    /// exactly.
    /// </summary>
    public static string GetChangedThemeId(string _themeId, bool isReturnToUpper)
    {
        string themeId = _themeId;

        switch (_themeId)
        {
            case "cocoamarsh":
                break;
            case "cagetown":
                break;
            case "ticktockpark":
                break;
            case "mysticfactory":
                break;
            case "southcolorina":
                break;
            case "yellowcandypark":
                break;
            case "buenoschocos":
                break;
            case "candifonia":
                break;
            case "madagascolor":
                break;
            case "caramelaysia":
                break;
            case "candybeanbay":
                break;
            case "honeywood":
                break;
            case "hardribbon":
                break;
            case "luckyforest":
                break;
            case "honeybiadesert":
                break;
            case "switchland":
                break;
            case "submeringue":
                break;
            case "bakersfryingpan":
                    break;
            case "dazzlingglazegow":
                break;
            default:
                themeId = string.Empty;
                break;
        }

        if (isReturnToUpper)
        {
            return themeId.ToUpper();
        }

        return themeId;
    }

    public static void ReportProgressUnlockTheme(bool isForce,string themeId)
    {
        themeId = GetChangedThemeId(themeId, false);

        // An id outside the list stops here, so no key is built and nothing is reported.
        if (themeId == string.Empty)
        { 
            return;
        }

        // Local flag key per theme, e.g. UNLOCKhoneywood; it is set to 1 only after a successful
        // report.
        string unlockKey = "UNLOCK" + themeId;

        if (isForce || PlayerPrefs.GetInt(unlockKey, 0) == 0)
        {
            string unlockThemeKey = SocialPlatformBase.GetSocialKey("com.privelio.ap.lollipop2match3.achievement." + themeId);
            SocialInfoReporter.ReportProgress(100, unlockThemeKey, (success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt(unlockKey, 1);
                    PlayerPrefs.Save();
                }
            });
        }
    }
}
