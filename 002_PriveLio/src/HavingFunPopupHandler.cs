/*
 * Asks whether the player is having fun and routes the answer. Yes queues "RatePopup", no queues
 * "SendFeedbackPopup", and back just closes. Two flags gate every exit. isClosable stays false
 * from OnEnterPopup until OnDidEnterPopup, and isClickButton lets only the first exit through.
 * Input is therefore ignored while the popup is still entering or already closing.
 */
using AssemblyCSharp;
using PriveLio.Diagnostics;
using PriveLio.Store;
using Data;
using Holoville.HOTween;
using TMPro;
using UnityEngine;
using com.ralrerix.DataBuilder;

/// <summary>
///      Having Fun Popup에서 로직이 작성된 클래스 
/// </summary>
public class HavingFunPopupHandler : MonoBehaviour, IPopupWnd
{
    // Field ==============================
    private bool isClickButton;
    /// <summary>
    /// Both flags are reset on each entry, so a reused popup starts blocked again.
    /// </summary>
    private bool isClosable;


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
        isClickButton = false;
        isClosable = false;

        BMSoundHelper.Play("popup", false);
    }

    public void OnDidEnterPopup()
    {
        isClosable = true;
    }

    public void OnLeavePopup()
    {
    }

    void OnEscape()
    {
        if (isClosable == false || isClickButton == true)
        {
            return;
        }
        isClickButton = true;
        Scene.ClosePopup("HavingFunPopup", null);
    }

    private void OnClickYes(tk2dUIItem item)
    {
        if (isClosable == false || isClickButton == true)
        {
            return;
        }
        isClickButton = true;
        // The popup is closed first, and the follow-up is queued instead of shown directly.
        Scene.ClosePopup("HavingFunPopup", null);
        Scene.QueuePopup("RatePopup");

        BMSoundHelper.Play("button_click", false);
    }

    private void OnClickNO(tk2dUIItem item)
    {
        if (isClosable == false || isClickButton == true)
        {
            return;
        }
        isClickButton = true;
        Scene.ClosePopup("HavingFunPopup", null);
        Scene.QueuePopup("SendFeedbackPopup");

        BMSoundHelper.Play("button_click", false);
    }


}
