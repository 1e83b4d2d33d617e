/*
 * Confirms leaving the app. Quit calls the native quit, while Close and back only close
 * "QuitPopup" with no result.
 */
using AssemblyCSharp;
using PriveLio;
using TMPro;
using UnityEngine;

/// <summary>
///      Quit popup에서 로직이 작성된 클래스 
/// </summary>
public class QuitPopupHandler : MonoBehaviour, IPopupWnd
{
    // Field ==============================
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    // Method =============================

    public void DoDataExchange()
    {

    }

    public void OnEnterPopup(object param)
    {
    }

    public void OnLeavePopup()
    {
    }

    void OnClickClose(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("QuitPopup", null);
    }

    /// <summary>
    /// Quits directly, without closing the popup first.
    /// </summary>
    void OnClickQuit()
    {
        BMSoundHelper.Play("button_click", false);
        NativeInterface.ApplicationQuit();
    }

    void OnEscape()
    {
        Scene.ClosePopup("QuitPopup", null);
    }
}
