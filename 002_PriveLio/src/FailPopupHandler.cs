/*
 * Shows the level-failed popup. On entry it reads a FailInfo to set the level title and plays the
 * game-over and popup sounds. Each exit closes "FailPopup" with a FAIL_RESULT: back and the level
 * button send CLOSE, and the replay button sends REPLAY.
 */
using AssemblyCSharp;
using PriveLio.Diagnostics;
using PriveLio.Store;
using Data;
using Holoville.HOTween;
using TMPro;
using UnityEngine;

/// <summary>
///      Fail Popup에서 로직이 작성된 클래스 
/// </summary>
public class FailPopupHandler : MonoBehaviour, IPopupWnd
{
    // Field ==============================
    public Camera cam;

    public TextMeshPro title;

    private Sequence seq;

    FailInfo info;


    // Method =============================
    private void Awake()
    {
        Director.InspectPublicField(this);
    }


    public void DoDataExchange()
    {

    }

    public void OnEnterPopup(object param)
    {
        // The cast throws if param is not a FailInfo. ViewIndex is the number the player sees, so
        // a ViewIndex of 12 shows "Level 12".
        this.info = (FailInfo)param;
        title.text = string.Format("Level {0}", info.level.ViewIndex);

        BMSoundHelper.Play("gameover", false);
        BMSoundHelper.Play("popup", false);
    }

    public void OnLeavePopup()
    {
    }

    void OnEscape()
    {
        Scene.ClosePopup("FailPopup", FAIL_RESULT.CLOSE);
    }


    private void OnClickLevel(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("FailPopup", FAIL_RESULT.CLOSE);
    }


    private void OnClickReplay(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("FailPopup", FAIL_RESULT.REPLAY);
    }

}
