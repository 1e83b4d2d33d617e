/*
 * Shows a theme's star-box progress and, for the first box, hands out rewards in steps.
 * OnEnterPopup unpacks themeIndex, starBoxIndex and starBoxPos from a dictionary, then SetUI draws
 * the progress mask and enables Open only when enough stars are gathered. For box 0, each press of
 * Open or Claim calls SetRewardItem: step 0 grants 35 coins, step 1 grants 1 bomb_lollipop, and
 * the next press calls Close. Close marks the half-star reward as taken and saves the theme. Box 1
 * only closes the popup with a true result.
 */
using Data;
using PriveLio.Diagnostics;
using Holoville.HOTween;

using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class All3StarPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase {
	public TextMeshPro msg;
	public TextMeshPro starCount;
	public TextMeshPro itemCount;
	public GameObject disable;
	public GameObject rewardRoot;
	public GameObject rewardAni;
	public tk2dUIMask mask;
	public tk2dSprite itemIcon;
	public tk2dSprite openBtn;
    public GameObject claimBtn;

    private int themeIndex;
    private int starBoxIndex;
	private Vector3 starBoxPos;
	private Theme theme;
	/// <summary>
	/// These three arrays line up by index: entry 0 gives 35 "coin" with sprite store_coin3, and
	/// entry 1 gives 1 "bomb_lollipop" with icon_ready_dia.
	/// </summary>
	private int[] itemCounts = new int[]{35, 1};
	private string[] itemSpriteNames = new string[]{"store_coin3", "icon_ready_dia"};
	private string[] itemids = new string[]{"coin", "bomb_lollipop"};
	private int rewardStep;

	/// <summary>
	/// Full width of the progress mask. The mask covers the unearned part, so a width of 0 means
	/// full progress.
	/// </summary>
	private float maxX = 6.9f;

    public void DoDataExchange()
	{
	}

    public void OnEnterPopup( object param )
	{
		Debugger.Assert(param.GetType() == typeof(Dictionary<string, object>), "All3StarPopupHandler param type is error");

		var dic = (Dictionary<string, object>)param;
        // Direct casts need the dictionary values boxed as exactly int and Vector3; other numeric
        // types throw.
        themeIndex = (int)dic["themeIndex"];
        starBoxIndex = (int)dic["starBoxIndex"];
		starBoxPos = (Vector3)dic["starBoxPos"];
        SetUI();
	}
    public void OnLeavePopup()
	{
	}

	void SetUI() {
		rewardStep = 0;
		rewardRoot.SetActive(false);

		theme = DataContainer<Root>.Data.themes[themeIndex];

		int gainedStarCount = theme.StarCount;
		int needStarCount;
		if(starBoxIndex == 0){
			// Box 0 needs three stars for every level in the first episode, while box 1 needs
			// three for every level in the theme.
			needStarCount = Convert.ToInt32(theme.episodes[0].count) * 3;
		}else{
			needStarCount = theme.LevelCount * 3;
		}
		float starCountRate = Mathf.Min(1,(float)gainedStarCount / (float)needStarCount);
		// Example: 30 of 48 stars gives a rate of 0.625, so the mask width is 6.9 - 4.3125 =
		// 2.5875. The Min above keeps the rate at 1 or less, so the width never goes negative.
		mask.size = new Vector2(maxX - maxX * starCountRate, 1.0f);
		mask.Build();

		if(gainedStarCount < needStarCount){
			disable.SetActive(true);
			openBtn.GetComponent<BoxCollider>().enabled = false;
		}else{
			disable.SetActive(false);
			openBtn.GetComponent<BoxCollider>().enabled = true;
		}

		// The shown count is clamped too, so 50 of 48 stars reads "48/48".
		gainedStarCount = Mathf.Min(gainedStarCount, needStarCount);
		starCount.text = string.Format("{0}/{1}",gainedStarCount, needStarCount);
		msg.text = string.Format("Collect the stars from\n<color=#ff2400>The {0}</color>\nand open this box.",theme.name);
	}

	void AnimationReward () {
		// Killing earlier tweens and resetting the scale to zero lets each reward step replay the
		// pop-in from the start.
		HOTween.Kill(rewardAni.transform);
		rewardAni.transform.localScale = Vector3.zero;
		rewardRoot.SetActive(true);

		var sequence = new Sequence();
		sequence.Append(HOTween.To(rewardAni.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1.0f,1.0f,1.0f)).Ease(EaseType.EaseOutBack)));
		// The claim button appears 0.8s in, after the 0.3s scale tween has finished.
		sequence.InsertCallback(0.8f, delegate() {
			claimBtn.SetActive(true);			
		});
		sequence.Play();
	}

	void SetRewardItem() {
		int itemIndex;

		if(rewardStep == 0){
			itemIndex = 0;
		}else if(rewardStep == 1){
			itemIndex = 1;
		}else{
			Close();
			return;
		}
		// Each step pays out into the wallet right away, before the animation plays. Once
		// rewardStep reaches 2, the next call closes and saves instead of granting.
		++rewardStep;

		itemIcon.spriteName = itemSpriteNames[itemIndex];
		float iconScale =  GetIconScale(itemSpriteNames[itemIndex]) * 1.5f;
		itemIcon.scale = new Vector3(iconScale, iconScale, 1f);
		itemCount.text = string.Format("x{0}", itemCounts[itemIndex]);
		PriveLio.Wallet.Gain(itemids[itemIndex], itemCounts[itemIndex], "All3StarHalf");
		
		AnimationReward();
	}
		
	/// <summary>
	/// Returns a display scale per sprite name so icons of different sizes look alike. An unknown
	/// name asserts and falls back to 1.0.
	/// </summary>
	float GetIconScale (string itemName) {
		float iconScale = 1.0f;

		switch (itemName)
		{
		case "store_coin1":
		case "store_coin2":
		case "store_coin3":
			iconScale = 1.4f;
			break;
		case "store_coin4":
		case "store_coin5":
		case "store_coin6":
			iconScale = 1.3f;
			break;
		case "block_rainbow":
			iconScale = 1.2f;
			break;
		case "icon_ready_dia":
		case "icon_ready_move":
		case "item_hammer":
			iconScale = 1.0f;
			break;
		case "item_spreader_w":
			iconScale = 0.85f;
			break;
		default:
			Debugger.Assert(false, "DailySpinPopup GetIconScale itemName is error : " + itemName);
			break;
		}

		return iconScale;
	}

#region button callback
	void OnClickOpen(tk2dUIItem item){
		BMSoundHelper.Play("button_click");

		if(starBoxIndex == 0){
			SetRewardItem();
			rewardRoot.SetActive(true);
		}else{
			Scene.ClosePopup("All3StarPopup", true);
		}
	}

	void OnClickClaim(tk2dUIItem item){
		BMSoundHelper.Play("button_click");
		SetRewardItem();
	}
#endregion

	void Close () {
		// Setting this flag makes WorldMapTheme hide starBoxes[0] the next time it builds its star
		// boxes.
		theme.record.GainedRewardHalfStarCount = true;
		theme.SaveContext();
		Scene.ClosePopup("All3StarPopup", true);
	}

#region button callback
	private void OnClickClose(tk2dUIItem item){
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup("All3StarPopup", false);
	}
#endregion

	void OnEscape() {
		// Escape works only before any reward is granted, so the reward sequence cannot be left
		// half done this way.
		if(rewardStep == 0){
			Scene.ClosePopup("All3StarPopup", false);
		}
	}
}
