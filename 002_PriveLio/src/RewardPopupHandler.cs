/*
 * Shows a single reward item, credits it to the wallet as soon as the popup opens, and closes once
 * on OK or escape. OnEnterPopup fills in the title, description and count text. It chooses the
 * icon sprite, display name and wallet category from the reward type, then gains and saves.
 * isDidEnterPopup and isClickOk gate both close paths: closing is ignored until OnDidEnterPopup
 * has run, and it happens only once per show.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;
using TMPro;

public class RewardPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    public TextMeshPro title;
    public TextMeshPro description;
    public tk2dSprite icon;
    public TextMeshPro itemName;
    public TextMeshPro itemCountText;

    bool isClickOk;
    bool isDidEnterPopup;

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
        Debugger.Assert (param is RewardItem, "RewardPopupHandler.OnEnterPopup : Param is wrong.");
                
        // The flags are reset on every entry so that a close from an earlier show does not block
        // this one.
        isClickOk = false;
        isDidEnterPopup = false;

        RewardItem rewardItem = ((RewardItem)param);
        title.text = rewardItem.Title;
        description.text = rewardItem.Description;

        string itemCategory = string.Empty;
        // Counts of 1 or more get an "x " prefix, so 3 shows as "x 3". A count of 0 or below is
        // shown bare, so 0 shows as "0".
        if (rewardItem.Count >= 1)
            itemCountText.text = "x " + rewardItem.Count.ToString ();
        else
            itemCountText.text = rewardItem.Count.ToString ();

        switch (rewardItem.Type) {
        case REWARD_ITEM_TYPE.HAMMER:
            icon.spriteName = "item_hammer";
            itemName.text = "Hammer";
            itemCategory = "hammer";
            break;
        case REWARD_ITEM_TYPE.HONEY_BRUSH:
            icon.spriteName = "item_spreader_w";
            itemName.text = "Honey Brush";
            itemCategory = "honey_brush";
            break;
        case REWARD_ITEM_TYPE.HONEY_STICK:
            icon.spriteName = "item_spreader_h";
            itemName.text = "Honey Stick";
            itemCategory = "honey_stick";
            break;
        case REWARD_ITEM_TYPE.MAGIC_WAND:
            icon.spriteName = "item_magic";
            itemName.text = "Magic Wand";
            itemCategory = "magic_wand";
            break;
        case REWARD_ITEM_TYPE.CHANGE_LOLLIPOP:
            icon.spriteName = "item_transform";
            itemName.text = "Change Lollipop";
            itemCategory = "change_lollipop";
            break;
        case REWARD_ITEM_TYPE.MYSTIC_POWDER:
            icon.spriteName = "item_shovel";
            itemName.text = "Mystic Powder";
            itemCategory = "mystic_powder";
            break;
        // For an unlisted type, the assert fires and the icon and name keep whatever they showed
        // before.
        default:
            Debugger.Assert (false, "RewardPopup rewardItemName is null");
            break;
        }

        // The item is granted on entry rather than on OK, so the player keeps it however the popup
        // is closed.
        Wallet.Gain (itemCategory, rewardItem.Count, rewardItem.From);
        Wallet.Save ();

        BMSoundHelper.Play ("popup");
    }

    public void OnDidEnterPopup ()
    {
        isDidEnterPopup = true;
    }

    public void OnLeavePopup ()
    {
    }

    void OnEscape ()
    {
        // Input is ignored before the entry transition finishes and after the first close has
        // started.
        if (!isDidEnterPopup || isClickOk)
            return;

        isClickOk = true;
        BMSoundHelper.Play ("button_click");

        Scene.ClosePopup ("RewardPopup", null);
    }

    void OnClickOK (tk2dUIItem item)
    {
        if (!isDidEnterPopup || isClickOk)
            return;

        isClickOk = true;
        BMSoundHelper.Play ("button_click");

        Scene.ClosePopup ("RewardPopup");
    }
}
