/*
 * Lets the player switch notifications, sound effects and music. On entry, each toggle is set from
 * its stored state, and each toggle handler writes its change back. The consent button is shown
 * only when Platform.IsEU() is true. Other buttons open the how-to-play popup or send support
 * feedback.
 */
using UnityEngine;
using PriveLio;

public class SettingPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    public tk2dUIToggleButton notification;
    public tk2dUIToggleButton sfx;
    public tk2dUIToggleButton bgm;
    public GameObject changeConsentBtn;

    // Use this for initialization
    void Awake ()
    {
        Director.InspectPublicField (this);
    }

    public void DoDataExchange ()
    {
    }

    /// <summary>
    /// Raises the enter popup event.
    /// </summary>
    /// <param name="param">Parameter.</param>
    public void OnEnterPopup (object param)
    {
        changeConsentBtn.SetActive (Platform.IsEU ());
        notification.IsOn = JPMAlarm.HasReceiveNotification;
        sfx.IsOn = BMSoundHelper.EnableSFX;
        bgm.IsOn = BMSoundHelper.EnableBGM;

        BMSoundHelper.Play ("popup");
    }

    public void OnLeavePopup ()
    {
        BMSoundHelper.Play ("popup");
    }

    void OnEscape ()
    {
        Scene.ClosePopup ("SettingPopup");
    }

    void OnClickChangeConsent ()
    {
        BMConsent.ShowOptOutAdsSetting ();          
    }

    void OnClickClose (tk2dUIItem item)
    {
        BMSoundHelper.Play ("button_click");
        Scene.ClosePopup ("SettingPopup");
    }

    void OnToggleDaily (tk2dUIToggleButton toggleButton)
    {
        // The preference is stored first, then alarms are registered when it is on or all are
        // unregistered when it is off.
        JPMAlarm.HasReceiveNotification = toggleButton.IsOn;
        if (toggleButton.IsOn)
            JPMAlarm.Register ();
        else
            JPMAlarm.UnregisterAll ();

        BMSoundHelper.Play ("button_click");
    }

    void OnToggleSFX (tk2dUIToggleButton toggleButton)
    {
        BMSoundHelper.EnableSFX = toggleButton.IsOn;
        BMSoundHelper.Play ("button_click");
    }

    void OnToggleBGM (tk2dUIToggleButton toggleButton)
    {
        // The click plays before music is changed. Only switching music on starts the intro track
        // here; switching it off relies on the EnableBGM setter.
        BMSoundHelper.Play ("button_click");
        BMSoundHelper.EnableBGM = toggleButton.IsOn;
        if (BMSoundHelper.EnableBGM)
            BMSoundHelper.PlayBGM ("intro_bgm", 0, true, true);
    }

    void OnClickHowToPlay (tk2dUIItem item)
    {
        BMSoundHelper.Play ("button_click");
        Scene.ShowPopup ("HowToPlayPopup");
    }
    void OnClickSuppoert (tk2dUIItem item)
    {
        BMSoundHelper.Play ("button_click");
        SeltaVex.Share.SendFeedback ();
    }
}
