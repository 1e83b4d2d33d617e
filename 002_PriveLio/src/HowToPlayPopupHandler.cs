/*
 * Shows a five-page how-to-play guide in a tk2d scroll page. Entry jumps to the first page and
 * shows the Next button. The scroll page reports each page change through OnChangedPage, which
 * updates the "n/5" counter and swaps Next for OK on the last page. Close, OK and back all close
 * "HowToPlayPopup" with no result.
 */
using AssemblyCSharp;
using PriveLio;
using PriveLio.Diagnostics;
using TMPro;
using UnityEngine;

/// <summary>
///      games  how to play 관련 로직이 작성된 클래스
/// </summary>
public class HowToPlayPopupHandler : MonoBehaviour, IPopupWnd, IScrollPage
{
    // Field ==============================
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private GameObject curtain;

    public tk2dUIScrollPage _scrollPage;

    public TextMeshPro pageNum;

    public GameObject btnNext;

    public GameObject btnOk;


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
        // Resetting to page 0 on each entry means a reopened guide starts at the beginning.
        _scrollPage.ChangePage(0, false, 0.5f);
        btnNext.SetActive(true);
        btnOk.SetActive(false);
    }

    public void OnLeavePopup()
    {
    }

    void OnEscape()
    {
        Scene.ClosePopup("HowToPlayPopup", null);
    }


    public void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
    {
        // Page indexes start at zero, so 4 is the fifth and last page. For example, index 2 shows
        // "3/5" with Next visible.
        btnNext.SetActive(pageIndex != 4);
        btnOk.SetActive(pageIndex == 4);
        pageNum.text = string.Format("{0}/{1}", pageIndex + 1, 5);
    }

    public void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex)
    {
    }


    private void OnClickClose(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("HowToPlayPopup", null);
    }

    private void OnClickNext()
    {
        BMSoundHelper.Play("button_click", false);
        _scrollPage.GoToNextPage();
    }

    private void OnClickOk()
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("HowToPlayPopup", null);
    }


}
