/*
 * Shows the reward popup after an episode is cleared, reading isLastLevel, fromTheme and fEpisode
 * from a dictionary param. On the last level it shows a campfire scene with a crystal ball sprite
 * chosen from the theme; otherwise it shows a treasure scene with the red boss for theme 0 and the
 * marshmallow for any other theme. The OK button is ignored until OnDidEnterPopup has set
 * didEnterPopup.
 */
using System.Collections.Generic;
using PriveLio.Diagnostics;
using Data;
using UnityEngine;

public class EpisodeClearPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    public Camera           cam;
    public TMPro.TextMeshPro rewardCoin;
    public TMPro.TextMeshPro title;
    public TMPro.TextMeshPro description;
    public TMPro.TextMeshPro buttonName;
    public GameObject       coin;
    public GameObject       claim;
    public GameObject       campFireRoot;
    public GameObject       treasureRoot;
    public GameObject       marsh;
    public GameObject       redBoss;
    public GameObject       crystalMarbleRoot;  // 수정구슬
    public tk2dSprite       crystalMarble;

    private Episode         episode;
    private Theme           fromTheme;
    private bool            isLastLevel;
    private bool            didEnterPopup;

    // 데이터 내용을 모두 갱신
    public void DoDataExchange()
    {

    }

    private void Awake()
    {
        Director.InspectPublicField(this);
    }

    public void OnEnterPopup(object param)
    {
        Debugger.Assert(!(param as Dictionary<string, object> == null), "EpisodeClearPopupHandler.OnEnterPopup : Param is wrong.");

        Dictionary<string, object> data     = param as Dictionary<string, object>;

        // All three keys must be present with these types; a missing key throws
        // KeyNotFoundException, and a wrong type throws InvalidCastException.
        isLastLevel                         = (bool)data["isLastLevel"];
        fromTheme                           = (Theme)data["fromTheme"];
        episode                             = (Episode)data["fEpisode"];
        
        SetInfo(); 

        // Cleared on each entry, so taps are ignored until OnDidEnterPopup runs.
        didEnterPopup   = false;
        BMSoundHelper.Play("popup");
    }

    public void OnDidEnterPopup()
    {
        didEnterPopup   = true;
    }

    public void OnLeavePopup()
    {
    }

    private void SetInfo()
    {
        rewardCoin.text     = string.Format("+{0}", episode.rewardCoin);
        claim.SetActive(true);
        
        if(isLastLevel == true)
        {
            campFireRoot.SetActive(true);
            crystalMarbleRoot.SetActive(true);

            treasureRoot.SetActive(false);
            title.fontSize  = 8;
            title.text      = "Let's camp fire!";
            description.text    = "The marshmallow is afraid\nof the fire. They will never\nappear again in this village.";

            buttonName.text     = "Fire";

            // The theme index is wrapped into 1 to 10: for example, index 12 gives
            // "obj_crystalball_theme3".
            crystalMarble.spriteName    = "obj_crystalball_theme" + (fromTheme.Index % 10 + 1);
            // Moves the coin left in the campfire layout; the other branch sets it back to the
            // centre.
            coin.transform.localPosition= new Vector3(-1.2f, 0, -1);

        }
        else
        {
            campFireRoot.SetActive(false);
            crystalMarbleRoot.SetActive(false);

            treasureRoot.SetActive(true);
            if(fromTheme.Index == 0)
            {
                redBoss.SetActive(true);
                marsh.SetActive(false);
            }
            else
            {
                redBoss.SetActive(false);
                marsh.SetActive(true);
            }

            title.text      = "Marsh's Treasure"; 
            title.fontSize  = 6.7f;
            description.text    = "You got a coin back from Marshmallow!";

            buttonName.text     = "Get";
            coin.transform.localPosition    = new Vector3(0, 0, -1);
        }
    }

    private void OnClickOK(tk2dUIItem item)
    {
        // Ignores OK until the popup has finished entering.
        if (!didEnterPopup)         return;
        claim.SetActive(false);
        
        BMSoundHelper.Play("button_click");
        Scene.ClosePopup("EpisodeClearPopup", null);
    }
}
