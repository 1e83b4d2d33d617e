/*
 * Asks whether to send feedback. Yes calls SeltaVex.Share.SendFeedback and closes, and No just
 * closes. Each button has its own flag, reset on every entry, so repeated taps cannot send or
 * close twice. Escape closes without checking either flag.
 */
using UnityEngine;
using PriveLio;

public class SendFeedbackPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    bool isClickClose = false;
    bool isClickYes = false;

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
        isClickClose = false;
        isClickYes = false;
        BMSoundHelper.Play ("popup");
    }

    public void OnLeavePopup ()
    {
    }

    void OnEscape ()
    {
        Scene.ClosePopup ("SendFeedbackPopup");
    }

    void OnClickYes (tk2dUIItem item)
    {
        if (isClickYes)
            return;

        isClickYes = true;
        SeltaVex.Share.SendFeedback ();

        BMSoundHelper.Play ("button_click");
        Scene.ClosePopup ("SendFeedbackPopup");
    }

    void OnClickNO (tk2dUIItem item)
    {
        if (isClickClose)
            return;

        isClickClose = true;
        BMSoundHelper.Play ("button_click");
        Scene.ClosePopup ("SendFeedbackPopup");
    }
}
