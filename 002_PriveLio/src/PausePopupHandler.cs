/*
 * Runs the in-game pause popup. Entry shows the consent button only in the EU and syncs the two
 * sound toggles with BMSoundHelper, and the toggles write changes back to it. Resume, Restart,
 * Quit and back close "PausePopup" with the matching PAUSE_RESULT, with back counting as RESUME.
 * Help opens the how-to-play popup without closing this one.
 */
using AssemblyCSharp;
using PriveLio;
using PriveLio.Diagnostics;
using TMPro;
using UnityEngine;

/// <summary>
///      Game Play의 Pause popup에서 로직이 작성된 클래스 
/// </summary>
public class PausePopupHandler : MonoBehaviour, IPopupWnd
{
    // Field ==============================
    public tk2dUIToggleButton sfx;
    public tk2dUIToggleButton bgm;
    public GameObject changeConsentBtn;

    // Method =============================
    private void Awake()
    {
        Director.InspectPublicField(this);
    }

    #region EU Consent
    private void OnClickChangeConsent()
    {
        BMConsent.ShowOptOutAdsSetting();
    }
    #endregion

    // IPopupWnd Implements ===============
    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        changeConsentBtn.SetActive(Platform.IsEU());
        // The toggles are refreshed from the stored sound settings on every entry.
        this.sfx.IsOn = BMSoundHelper.EnableSFX;
        this.bgm.IsOn = BMSoundHelper.EnableBGM;

        BMSoundHelper.Play("popup", false);
    }

    public void OnLeavePopup()
    {
    }

    void OnEscape()
    {
        Scene.ClosePopup("PausePopup", PAUSE_RESULT.RESUME);
    }

    private void OnClickResume(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("PausePopup", PAUSE_RESULT.RESUME);
    }

    private void OnClickRestart(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("PausePopup", PAUSE_RESULT.RESTART);
    }

    private void OnClickHelp(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        // ShowPopup opens the guide on top, and no PAUSE_RESULT is sent.
        Scene.ShowPopup("HowToPlayPopup", null);
    }

    private void OnClickQuit(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("PausePopup", PAUSE_RESULT.QUIT);
    }

    private void OnToggleSFX(tk2dUIToggleButton toggleButton)
    {
        BMSoundHelper.EnableSFX = toggleButton.IsOn;
        BMSoundHelper.Play("button_click", false);
    }

    private void OnToggleBGM(tk2dUIToggleButton toggleButton)
    {
        // The click sound plays before BGM is switched. Turning BGM on restarts "play_bgm", while
        // turning it off does nothing further here.
        BMSoundHelper.Play("button_click", false);

        BMSoundHelper.EnableBGM = toggleButton.IsOn;

        if (BMSoundHelper.EnableBGM == true)
        {
            BMSoundHelper.PlayBGM("play_bgm");
        }
    }
}
