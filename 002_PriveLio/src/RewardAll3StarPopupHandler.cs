/*
 * Shows a theme reward popup and grants a fixed coin and rainbow reward when OK is pressed.
 * OnEnterPopup takes a dictionary parameter, looks up the theme by index and sets the crystal
 * sprite. OnClickOK credits the wallet, marks the reward as taken on the theme's record, saves it
 * and closes. Close and escape only close the popup and grant nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;

public class RewardAll3StarPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    public Camera cam;
    public GameObject claim;
    public tk2dSprite crystalMarble;

    private Data.Theme theme;

    int starBoxIndex;
    int themeIndex;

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
        Debugger.Assert (param != null, "EpisodeClearPopupHandler.OnEnterPopup : Param is wrong.");

        Dictionary<string, object> list = (Dictionary<string, object>)param;
        // Both keys must be present and hold boxed ints. A missing key throws
        // KeyNotFoundException, and another boxed type throws InvalidCastException.
        starBoxIndex = (int)list ["starBoxIndex"];
        themeIndex = (int)list ["themeIndex"];

        theme = (DataContainer<Data.Root>.Data.themes [themeIndex]);

        SetInfo ();

        BMSoundHelper.Play ("popup");
    }

    public void OnLeavePopup ()
    {
    }

    void SetInfo ()
    {
        claim.SetActive (true);
        // The sprite number cycles through 1 to 10 by theme index. For example, Index 0 gives
        // "theme1", 9 gives "theme10" and 12 gives "theme3".
        crystalMarble.spriteName = "obj_crystalball_theme" + (1 + theme.Index % 10);
    }

    void OnClickOK (tk2dUIItem item)
    {
        BMSoundHelper.Play ("button_click");

        claim.SetActive (false);

        Wallet.Gain ("coin", 55, "All3StarFull");
        Wallet.Gain ("rainbow", 1, "All3StarFull");

        // The flag is set before SaveContext so that the saved record includes it.
        theme.record.GainedRewardFullStarCount = true;
        theme.SaveContext ();

        BMSoundHelper.Play ("button_click");
        Scene.ClosePopup ("RewardAll3StarPopup");
    }

    void OnClickClose (tk2dUIItem item)
    {
        BMSoundHelper.Play ("button_click");
        Scene.ClosePopup ("RewardAll3StarPopup");
    }

    void OnEscape ()
    {
        Scene.ClosePopup ("RewardAll3StarPopup");
    }
}
