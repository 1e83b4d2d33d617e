/*
 * Asks the player to rate the game. Rate marks the record as rated, saves it, opens the store,
 * closes this popup and shows "ThankyouPopup"; No and back just close. isClosable blocks input
 * until OnDidEnterPopup, and isClickButton lets only the first exit through.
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
///      Rate Popup에서 로직이 작성된 클래스 
/// </summary>
public class RatePopupHandler : MonoBehaviour, IPopupWnd
{
    // Field ==============================
    private bool isClickButton;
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
        // Both flags are reset on each entry, so a reused popup starts blocked until entry
        // completes.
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
        Scene.ClosePopup("RatePopup", null);
    }

    void ShowThankyouPopup()
    {
        Scene.ShowPopup("ThankyouPopup", null, null);
    }


    private void OnClickRate(tk2dUIItem item)
    {
        if (isClosable == false || isClickButton == true)
        {
            return;
        }
        isClickButton = true;
        // The rated flag is set and saved before the store is opened.
        DataContainer<Root>.Data.gameData.record.Rated = true;
        DataContainer<Root>.Data.gameData.SaveContext();

        UncleBill.OpenStore(null, true);

        BMSoundHelper.Play("button_click", false);
        // The thank-you popup is shown only after this popup has been asked to close.
        Scene.ClosePopup("RatePopup", null);
        ShowThankyouPopup();
    }

    private void OnClickNO(tk2dUIItem item)
    {
        if (isClosable == false || isClickButton == true)
        {
            return;
        }
        isClickButton = true;
        BMSoundHelper.Play("button_click", false);

        Scene.ClosePopup("RatePopup", null);
    }


}
