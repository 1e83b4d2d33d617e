/*
 * Runs the game-service sign-in popup, which is always set to the Google Play layout on entry. Any
 * path that needs a signed-in player first checks SocialPlatformBase.Authenticated. If the player
 * is not signed in, it locks the scene, calls Authenticate and does its work in the callback,
 * releasing the lock only if it is still held. SetButton swaps the sign-in and sign-out buttons,
 * and each handler ends by calling it with the sign-in state. The leaderboard and achievement
 * handlers sync the reported data before they open the platform UI.
 */
using AssemblyCSharp;
using PriveLio;
using PriveLio.Diagnostics;
using PriveLio.IOEx;
using PriveLio.Store;
using Data;
using TMPro;
using UnityEngine;
using STORM_COMMON;
using static PriveLio.Context;

/// <summary>
///      게임 서비스 팝업에서 로직이 작성된 클래스 
/// </summary>
public class GameServicePopupHandler : MonoBehaviour, IPopupWnd
{
    // Field ==============================
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    public TextMeshPro title;


    public GameObject signinBtn;

    public GameObject signoutBtn;

    public GameObject googleBtnGroup;

    public GameObject appleBtnGroup;

    public GameObject leaderAndAchivBtn;

    /// <summary>
    /// OnEnterPopup sets this to true. When it is false, the leaderboard handler also syncs
    /// achievements and the achievement handler also syncs the leaderboard.
    /// </summary>
    bool isAndroid = false;


    // Method =============================

    public void DoDataExchange()
    {

    }

    public void OnEnterPopup(object param)
    {
        isAndroid = true;

        title.text = "Google Play";

        googleBtnGroup.gameObject.SetActive(true);
        appleBtnGroup.gameObject.SetActive(false);


        // If the player is already signed in, no lock is taken and the sign-out button shows at
        // once.
        if (SocialPlatformBase.Authenticated == false)
        {
            Scene.Lock(true, "Loading");
            SocialPlatformBase.Authenticate((success) =>
            {
                // The unlock runs only if the lock is still held when the callback runs.
                if (Scene.IsLocked == true)
                {
                    Scene.Unlock();
                }

                // A failed sign-in leaves the sign-in button showing.
                SetButton(isAndroid == true && success == true);
            });
        }
        else
        {
            SetButton(isAndroid == true && true);
        }

    }

    public void OnLeavePopup()
    {
    }


    private void OnClickLeaderboard(tk2dUIItem item)
    {
        Debugger.Assert(item != null, "GoogleGameServiceHandler.OnClickLeaderboard : item is null");
        BMSoundHelper.Play("button_click", false);

        if (SocialPlatformBase.Authenticated == true)
        {
            SocialInfoReporter.SyncLeaderBoard();
            LeaderBoardReporter.SyncLeaderBoard();

            if (isAndroid == false)
            {
                AchievementReporter.SyncAchievement(true);
            }
            SocialPlatformBase.ShowLeaderboardUI();
            SetButton(isAndroid == true && true);
        }
        else
        {
            // When the player is not signed in, the same sync and leaderboard UI run only if
            // authentication succeeds. On failure, only the sign-in button is restored.
            Scene.Lock(true, "Loading");
            SocialPlatformBase.Authenticate((success) =>
            {
                if (Scene.IsLocked == true)
                {
                    Scene.Unlock();
                }

                if (success == true)
                {
                    SocialInfoReporter.SyncLeaderBoard();
                    LeaderBoardReporter.SyncLeaderBoard();

                    if (isAndroid == false)
                    {
                        AchievementReporter.SyncAchievement(true);
                    }
                    SocialPlatformBase.ShowLeaderboardUI();
                }

                SetButton(isAndroid == true && success);
            });
        }
    }


    private void OnClickAchievement(tk2dUIItem item)
    {
        Debugger.Assert(item != null, "GoogleGameServiceHandler.OnClickAchievement : item is null");
        BMSoundHelper.Play("button_click", false);

        if (SocialPlatformBase.Authenticated == true)
        {
            SocialInfoReporter.SyncAchievements();
            AchievementReporter.SyncAchievement(true);

            if (isAndroid == false)
            {
                LeaderBoardReporter.SyncLeaderBoard();
            }

            SocialPlatformBase.ShowAchievementsUI();
            SetButton(isAndroid == true && true);
        }
        else
        {
            // This works like the leaderboard path: the achievement sync and UI run only after a
            // successful authentication.
            Scene.Lock(true, "Loading");
            SocialPlatformBase.Authenticate((success) =>
            {
                if (Scene.IsLocked == true)
                {
                    Scene.Unlock();
                }

                if (success == true)
                {
                    SocialInfoReporter.SyncAchievements();
                    AchievementReporter.SyncAchievement(true);

                    if (isAndroid == false)
                    {
                        LeaderBoardReporter.SyncLeaderBoard();
                    }

                    SocialPlatformBase.ShowAchievementsUI();
                }

                SetButton(isAndroid == true && success);
            });
        }
    }


    private void OnClickSignIn(tk2dUIItem item)
    {
        Debugger.Assert(item != null, "GoogleGameServiceHandler.OnClickSignIn : item is null");
        BMSoundHelper.Play("button_click", false);

        // With no network the click does nothing: no lock is taken and the buttons stay as they
        // are.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        Scene.Lock(true, string.Empty);

        SocialPlatformBase.Authenticate((success) =>
            {
                // Unlike the other paths, this unlock is unconditional and does not check
                // Scene.IsLocked.
                Scene.Unlock();
                SetButton(success);
            });
    }

    private void OnClickSignOut(tk2dUIItem item)
    {
        Debugger.Assert(item != null, "GoogleGameServiceHandler.OnClickSignOut : item is null");
        BMSoundHelper.Play("button_click", false);

        // The buttons switch to signed-out at once, without waiting for the platform.
        SocialPlatformBase.UnAuthenticate();
        SetButton(false);
    }


    void SetButtonSignOut()
    {
        // Invoke finds the method by its name, so renaming SignOutButton breaks this check, which
        // runs 0.8 seconds later.
        Invoke("SignOutButton", 0.8f);
    }

    void SignOutButton()
    {
        // The buttons revert only if the player is still signed out when the delayed check runs.
        if (SocialPlatformBase.Authenticated == false)
        {
            SetButton(false);
        }
    }


    /// <summary>
    /// True shows only the sign-out button and false shows only the sign-in button, so exactly one
    /// of the two is active after any call.
    /// </summary>
    void SetButton(bool isSignin)
    {
        if (isSignin == true)
        {
            signoutBtn.gameObject.SetActive(true);
            signinBtn.gameObject.SetActive(false);
        }
        else
        {
            signoutBtn.gameObject.SetActive(false);
            signinBtn.gameObject.SetActive(true);
        }
    }


    void OnEscape()
    {
        BMSoundHelper.Play("button_click", false);
        // Back closes with a null result, the same as the close button.
        Scene.ClosePopup("GameServicePopup", null);
    }

    void OnClickClose(tk2dUIItem item)
    {
        Debugger.Assert(item != null, "GoogleGameServiceHandler.OnClickClose : item is null");
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("GameServicePopup", null);
    }
}
