/*
 * Sells one boost item: coins are traded for three units of it, or the store is opened when coins
 * fall short. OnEnterPopup reads the item type and fills the name, description, sprite and price
 * from parallel static tables, then shows the balance. Every close passes buyType to
 * Scene.ClosePopup, so the caller learns whether a purchase happened.
 */
using System.Collections;
using PriveLio;
using PriveLio.Diagnostics;
using TMPro;
using UnityEngine;

public class BuyPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    public TextMeshPro itemName;
    public tk2dSprite image;
    public TextMeshPro description;
    public TextMeshPro coinText;
    public TextMeshPro price;

    private BUY_RESULT buyType;
    private BOOST_ITEM_TYPE type;

    /// <summary>
    /// The four tables below are read with the same index, so each must keep nine entries in the
    /// order of BOOST_ITEM_TYPE's integer values.
    /// </summary>
    private static readonly string[] ITEM_SPRITE_NAME = new[]
    {
        "itemstore_hammer",
        "itemstore_spreader_w",
        "itemstore_spreader_h",
        "itemstore_magic",
        "itemstore_transform",
        "itemstore_shovel",
        "itemstore_rb",
        "itemstore_move",
        "itemstore_dia"
    };

    private static readonly string[] ITEM_NAME = new[]
    {
        "Hammer",
        "Honey Brush",
        "Honey Stick",
        "Magic Wand",
        "Lollipop Switcher",
        "Mystic Powder",
        "Rainbow",
        "Extra Move",
        "Bomb Lollipop"
    };

    private static readonly string[] DESCRIPTION = new[]
    {
        "Crunch a single candy",
        "Removes a row of candies!",
        "Removes a column of candies!",
        "Removes all candies\nof one color!",
        "Swaps two candies!",
        "Removes any 5 candies\nnext to each other",
        "Start the game\nwith a Rainbow Lollipop!",
        "Start the game\nwith extra moves!",
        "Start the game\nwith a Bomb Lollipop"
    };

    private static readonly int[] prices = new int[] { 60, 90, 90, 150, 200, 120, 60, 30, 50 };

    public void DoDataExchange()
    {
    }

    public void OnEnterPopup(object param)
    {
        Debugger.Assert(param is BOOST_ITEM_TYPE, "BuyPopupHandler.OnEnterPopup : Param is wrong.");

        // Reset to the cancel result on each entry so that an earlier purchase is not reported
        // when this popup closes without buying.
        this.buyType = BUY_RESULT.CANCLE;
        this.type = (BOOST_ITEM_TYPE)param;

        this.itemName.text = ITEM_NAME[(int)this.type];
        int coin = Wallet.GetItemCount("coin");
        // Grouped with thousands separators: 12345 becomes "12,345", and zero still prints "0".
        this.coinText.text = string.Format("{0:#,###0}", coin);

        this.description.text = DESCRIPTION[(int)this.type];

        this.image.spriteName = ITEM_SPRITE_NAME[(int)this.type];

        this.price.text = prices[(int)this.type].ToString();

        BMSoundHelper.Play("popup");
    }

    public void OnLeavePopup()
    {
    }

    private void SetCurrentCoin()
    {
        int coin = Wallet.GetItemCount("coin");
        this.coinText.IncreaseNumberWithAnimation(coin, 0.5f);
    }

    private void OnClickClose(tk2dUIItem item)
    {
        CancelInvoke("ClosePopup");
        BMSoundHelper.Play("button_click");

        Scene.ClosePopup("BuyPopup", this.buyType);
    }

    private IEnumerator CoOnClickBuy(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click");

        // With 50 coins and a price of 60 the store opens instead; its close callback refreshes
        // the shown balance so the player can try again.
        if (Wallet.GetItemCount("coin") < prices[(int)this.type])
        {
            this.ShowStorePopup();
        }
        else
        {
            // Three units are granted per purchase and saved together with the coin spend before
            // the result is recorded.
            Wallet.Gain(this.type.ToString().ToLower(), 3, "buy");
            Wallet.Use("coin", prices[(int)this.type]);
            Wallet.Save();

            this.SetCurrentCoin();

            this.buyType = BUY_RESULT.BUY;

            yield return new WaitForSeconds(1.0f);

            Scene.ClosePopup("BuyPopup", this.buyType);
        }
    }

    private void ShowStorePopup()
    {
        Scene.ShowPopup("StorePopup", null, delegate (object param)
        {
            this.SetCurrentCoin();
        });
    }

    private void OnEscape()
    {
        this.OnClickClose(null);
    }
}
