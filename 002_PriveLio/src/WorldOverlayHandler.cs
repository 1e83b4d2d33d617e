/*
 * Drives the world-map overlay: the coin and star counters, a daily spin button, and a right-hand
 * panel that slides in to show either a milestone badge list or a seven-day daily bonus candy
 * tree. OnEnterUIOveray subscribes to wallet changes and rebuilds the counters and buttons, and
 * OnLeaveUIOveray removes the subscription and stops the two countdown coroutines. The button
 * handlers share the openedLobby, isAnimating and type flags: OpenRightForm and CloseRightForm
 * slide the panel and clear isAnimating only when their tween ends, and most handlers return early
 * while it is set. Daily bonus progress lives in PlayerPrefs under dailyBonusIndex and
 * dailyBonusDate; SetDailyBonus reads it and CoShowWater writes it after the watering animation.
 * The Movement region flies coin, fire and badge effects from map positions into overlay
 * positions.
 */
using PriveLio;
using PriveLio.ADS;
using Data;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Branomex.Utility;
using P31RestKit;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldOverlayHandler : MonoBehaviour, IUIOverlay, IHandlerBase
{
	/// <summary>
	/// Which content the right panel shows. It is stored in type, and the milestone and daily bonus
	/// buttons compare against it to choose between switching the content and closing the panel.
	/// </summary>
	enum TYPE
	{
		MILESTONE,
		DAILYBONUS
	}

	public Camera cam;
	[SerializeField] GameObject curtain;
	public TMPro.TextMeshPro totalStarCount;
	public TMPro.TextMeshPro coinCount;
	public GameObject me;
	public GameObject dailySpin;
	public GameObject dailySpinTurnOn;
	public GameObject dailySpinTurnOff;
	public GameObject dailySpinWarnning;
	public GameObject btnMilestone;
	public GameObject rightform;
	public GameObject customCurtain;
	public GameObject milestone;
	public GameObject milestonePointer;
	public GameObject milestoneWarnning;
	public tk2dSlicedSprite buttonBG;
	public tk2dSlicedSprite boardBG;
    public Transform scrollViewTopPos;
    public Transform scrollViewBottomPos;
    public tk2dUIScrollableArea scroll;
    public GameObject effectRoot;
    public GameObject coin;
    public GameObject fire;
    public GameObject badge;
    public GameObject badgeDone;
    public tk2dSprite badgeMg;
    public TMPro.TextMeshPro nextDailySpinTime;
    public TMPro.TextMeshPro title;
	public TMPro.TextMeshPro subTitle;
	public GameObject notiDailyBonus;
	public GameObject btnDailyBonus;
	public GameObject dailyBonusRoot;
	public GameObject dailyBonusPointer;
	public GameObject dailyBonusWarnning;
	public GameObject candyTreeAnchor;
	public GameObject btnWater;
	public GameObject btnAdGroup;
	public GameObject timer;
	public GameObject chaTextRoot;
	public GameObject sadCha;
	public GameObject happyCha;
	public GameObject aniWaterRoot;
	public GameObject sprinklingCan;
	public GameObject rewardRoot;
	public GameObject rewardAni;
	public GameObject spinIcon;
	public tk2dSprite itemIcon;
	public TMPro.TextMeshPro itemIconText;
	public tk2dSprite googleOrIosIcon;
	public GameObject claimBtn;
	public ParticleSystem particleWater;
	public TMPro.TextMeshPro nextDailyBonusTime;
	public TMPro.TextMeshPro chaText;
	public AttendItem[] attendItems;
	public Renderer candyTree;
	public Renderer[] candies;
	public Renderer[] flowers;
	public Shader grayColorShader;
	public Shader blendVertexColorShader;
	public static bool isWatchedAd = false; // 동영상 시청유무 체크

	/// <summary>
	/// Parallel to itemids and indexed by rewardIndex (0 to 6), giving the sprite for each bonus
	/// day. Both arrays must keep seven entries in the same order, because rewardIndex is taken
	/// modulo 7.
	/// </summary>
	private string[] itemSpriteNames = {
		"item_spin",
		"item_spreader_w",
		"item_spreader_h",
		"item_spin",
		"item_magic",
		"item_shovel",
        "icon_goldspin"
    }
    ;
	/// <summary>
	/// Wallet item id for each of the seven bonus days. "spin" and "goldspin" are not credited by
	/// SetRewardItem; OnClickClaim opens the daily spin popup for them instead.
	/// </summary>
	private string[] itemids = {
		"spin",
		"honey_brush",
		"honey_stick",
		"spin",
		"magic_wand",
		"mystic_powder",
        "goldspin"
    };
	/// <summary>
	/// Day slot 0 to 6 of the bonus cycle, set by SetDailyBonus. CoShowWater grows
	/// candies[rewardIndex] and stores rewardIndex + 1 as the next index.
	/// </summary>
	private int rewardIndex;
	/// <summary>
	/// Created on the first SetBadges call with one badge per theme up to the theme holding the
	/// last reached level. Later calls reuse these badges and append any new ones.
	/// </summary>
	private List<Badge> badges;
	/// <summary>
	/// The milestone list is scrolled to the current theme only the first time it opens; after that
	/// the user's scroll position is kept.
	/// </summary>
	private bool isFirstClickMilestone = true;
	/// <summary>
	/// True while the right panel is slid open. It is set when the open tween completes and cleared
	/// on close or escape.
	/// </summary>
	private bool openedLobby = false;
	/// <summary>
	/// Set for the length of a panel slide. Click handlers check it and ignore input so that a
	/// second slide cannot start midway.
	/// </summary>
	private bool isAnimating = false;
	/// <summary>
	/// Local positions of the three effect objects captured in Awake, so ResetEffect can return
	/// them after ShowEffectPop has moved them.
	/// </summary>
	private Vector3 orgCoinPos;
	private Vector3 orgFirePos;
	private Vector3 orgBadgePos;
	TYPE type;

	public GameObject ObjAdDailyBonusRewardBtn;
	/// <summary>
	/// Set by the ad callbacks. SetRewardItem shows "x2" when it is true, and CoShowWater clears it
	/// before the first reward display.
	/// </summary>
	public static bool isDoubleReward = false;

	public GameObject coinIcon;

	public void DoDataExchange()
	{
	}

	/// <summary>
	/// Paired with the removal in OnLeaveUIOveray, so the wallet callback is attached only while
	/// the overlay is active.
	/// </summary>
	public void OnEnterUIOveray(object param)
	{
		Wallet.itemChangedCallback += OnChangedItem;

		UpdateCoinCountInfo();
		UpdateStarInfo();
		SetDailySpin();
		SetRightForm();
		ResetEffect();

		isAnimating = false;
		isWatchedAd = false; // 하단 코인매장 동영상보고 수령

		// The bonus content starts hidden; SetDailyBonus activates it when the panel shows that
		// content.
		dailyBonusRoot.SetActive(false);
	}

	public void OnLeaveUIOveray()
	{
		Wallet.itemChangedCallback -= OnChangedItem;

		// Stopping by name works here because both timers are always started with the string
		// overload of StartCoroutine.
		StopCoroutine("CoDailySpinTimer");
		StopCoroutine("CoDailyBonusTimer");
	}

	void Awake()
	{
		Director.InspectPublicField (this);
		
		// Captured once, before any effect animation has moved these objects.
		orgCoinPos = coin.transform.localPosition;
		orgFirePos = fire.transform.localPosition;
		orgBadgePos = badge.transform.localPosition;
	}

	public void ShowME(bool isActive)
	{
		me.SetActive (isActive);
	}

	/// <summary>
	/// Once the gated level (theme 0, episode 1, level 1) is open, Director.verScore picks the
	/// daily feature. At 114 or below the spin button is shown and its timer set up; above 114 the
	/// spin is hidden and the bonus warning and timer are prepared instead. Before that level
	/// opens, neither timer is touched.
	/// </summary>
	void SetDailySpin()
	{
		if (DataContainer<Data.Root>.Data.themes[0].episodes[1].levels[1].Opened) {
			if(Director.verScore <= 114) {
				dailySpin.SetActive(true);
				SetRewardTime();
			} else {
				dailySpin.SetActive(false);
				SetDailyBonusTime();
			}
		} else {
			dailySpin.SetActive(false);
		}
	}

	/// <summary>
	/// If dailyRewardDate is missing or unparsable, TryParse yields DateTime.MinValue, which is
	/// earlier than Now, so the spin shows as available. Otherwise the button shows as off and the
	/// countdown restarts; it is stopped first so only one timer runs.
	/// </summary>
	void SetRewardTime()
	{
		System.DateTime rewardTime = new System.DateTime();
		System.DateTime.TryParse(PlayerPrefs.GetString("dailyRewardDate"),out rewardTime);

		if (rewardTime < System.DateTime.Now) {
			dailySpinWarnning.SetActive(DailySpinPopupHandler.isAlarm);
			dailySpinTurnOn.SetActive(true);
			dailySpinTurnOff.SetActive(false);
		} else {
			dailySpinTurnOn.SetActive(false);
			dailySpinTurnOff.SetActive(true);
			StopCoroutine("CoDailySpinTimer");
			StartCoroutine("CoDailySpinTimer");
		}
	}

	/// <summary>
	/// dailyBonusDate holds the day the bonus next becomes claimable, since CoShowWater stores
	/// tomorrow. Today minus that date gives 0 when the bonus is due today, -1 when it was already
	/// claimed today (the countdown runs), and a positive count for missed days. A missing key
	/// defaults to today and so gives 0, which shows the warning.
	/// </summary>
	void SetDailyBonusTime()
	{
		StopCoroutine("CoDailyBonusTimer");

		System.DateTime rewardTime = new System.DateTime();
		System.DateTime.TryParse(PlayerPrefs.GetString("dailyBonusDate", System.DateTime.Today.ToString()), out rewardTime);
	
		int daysSinceBonusDate = (System.DateTime.Today - rewardTime).Days;

		if (daysSinceBonusDate == 0) {
			dailyBonusWarnning.SetActive(true);
		} else {
			dailyBonusWarnning.SetActive(false);
			if(daysSinceBonusDate == -1) {
				StartCoroutine("CoDailyBonusTimer");
			}
		}
	}

	/// <summary>
	/// The button column is sized for three buttons when the bonus is enabled, and for two
	/// otherwise. notiDailyBonus appears only when verScore enables the bonus but the gated level
	/// is still closed.
	/// </summary>
	void SetRightForm()
	{
		googleOrIosIcon.spriteName = "icon_google";

        if (DataContainer<Data.Root>.Data.themes[0].episodes[1].levels[1].Opened == true &&
			Director.verScore > 114)
        {            
			buttonBG.dimensions = new Vector2(126, 353);			
			btnDailyBonus.SetActive(true);
        }
        else
        {		
			buttonBG.dimensions = new Vector2(126, 240);			
			btnDailyBonus.SetActive(false);
        }

		if (Director.verScore > 114	&& DataContainer<Data.Root>.Data.themes[0].episodes[1].levels[1].Opened == false) {
			notiDailyBonus.SetActive(true);
		} else {
			notiDailyBonus.SetActive(false);
		}

		// Wider screens get a shorter board and a smaller tree. For example, a 9:16 screen has an
		// aspect of 0.5625, falls through to the last branch, and gets height 974 and scale 1.1.
		if (cam.aspect > 0.65f) {
			boardBG.dimensions = new Vector2(580, 794);
			candyTreeAnchor.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		} else if (cam.aspect > 0.6f) {
			boardBG.dimensions = new Vector2(580, 850);
			candyTreeAnchor.transform.localScale = new Vector3(0.95f, 0.95f, 1f);
		} else {
			boardBG.dimensions = new Vector2(580, 974);
			candyTreeAnchor.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
		}

		// Snaps the panel to the same closed position that CloseRightForm tweens to, with no
		// animation.
		openedLobby = false;

		rightform.transform.localPosition = new Vector3(7.6f, 0.05f, -7f);
		customCurtain.SetActive(false);

		milestonePointer.SetActive(false);
		dailyBonusPointer.SetActive(false);
	}

	/// <summary>
	/// On the first call, badges are created from theme 0 upward, 7 units apart starting at y 4.5,
	/// and the loop stops after the theme whose cumulative level range holds
	/// WorldMapSceneHandler.lastLevel. Example: with themes of 20 and 30 levels and lastLevel 25,
	/// theme 0 covers 1 to 20 and the loop continues; theme 1 covers 21 to 50 and it breaks,
	/// leaving two badges and a ContentLength of 15.
	/// </summary>
	void SetBadges()
	{
		if (badges == null)
		{
		    badges = new System.Collections.Generic.List<Badge>();

		    Vector3 badgePos = new Vector3(-0.4f, 4.5f, -2);
		    int levelCnt = 0;
		    int passedLevelCnt = 0;

		    for (int i = 0, iCnt = DataContainer<Data.Root>.Data.themes.Length; i < iCnt; i++)
		    {
		        Badge badgeItem = BMPool.GetItem<Badge>("Badge", scroll.contentContainer.transform);
		        badgeItem.Reset(DataContainer<Data.Root>.Data.themes[i]);
		        badgeItem.transform.localPosition = badgePos;
		        badgePos.y += 7;
		        badges.Add(badgeItem);

		        // passedLevelCnt is the level total before this theme, so the test reads
		        // passedLevelCnt < lastLevel <= levelCnt.
		        passedLevelCnt = levelCnt;
		        levelCnt += DataContainer<Data.Root>.Data.themes[i].levels.Length;
		        if (passedLevelCnt < WorldMapSceneHandler.lastLevel && WorldMapSceneHandler.lastLevel <= levelCnt)
		        {
                    break;
		        }
		    }

		    scroll.ContentLength = badges.Count * 7 + 1;
		}
		else
		{
		    // Later calls refresh the existing badges, then append a theme while the level total
		    // before it is still below lastLevel. Example: two badges totalling 50 levels with
		    // lastLevel 51 appends theme 2.
		    int levelCnt = 0;
		    for (int i = 0, iCnt = badges.Count; i < iCnt; i++)
		    {
		        badges[i].Reset(DataContainer<Data.Root>.Data.themes[i]);
		        levelCnt += DataContainer<Data.Root>.Data.themes[i].levels.Length;
		    }

		    // Continues the 7-unit spacing from where the existing badges end.
		    Vector3 badgePos = new Vector3(-0.4f, 4.5f + badges.Count * 7, -2);
		    for (int i = badges.Count, iCnt = DataContainer<Data.Root>.Data.themes.Length; i < iCnt && levelCnt < WorldMapSceneHandler.lastLevel; i++)
		    {
		        Badge badgeItem = BMPool.GetItem<Badge>("Badge", scroll.contentContainer.transform);
		        badgeItem.Reset(DataContainer<Data.Root>.Data.themes[i]);
		        badgeItem.transform.localPosition = badgePos;
		        badgePos.y += 7;
		        badges.Add(badgeItem);
		        levelCnt += DataContainer<Data.Root>.Data.themes[i].levels.Length;
		    }

		    scroll.ContentLength = badges.Count * 7 + 1;
		}
	}

	/// <summary>
	/// Counts down to dailyRewardDate once a second, showing HH:MM:SS. The loop runs while any of
	/// the hour, minute or second components of the remaining span is positive.
	/// </summary>
	IEnumerator CoDailySpinTimer()
	{
		System.DateTime rewardTime = new System.DateTime();
		System.DateTime.TryParse(PlayerPrefs.GetString("dailyRewardDate"),out rewardTime);

		System.TimeSpan remain = rewardTime - System.DateTime.Now;

		while (remain.Seconds > 0 || remain.Minutes > 0 || remain.Hours > 0) {
			remain = rewardTime - System.DateTime.Now;
			nextDailySpinTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remain.Hours, remain.Minutes, remain.Seconds);
			yield return new WaitForSeconds(1f);
		}

		// The static isAlarm flag also makes SetRewardTime show the warning on later entries.
		DailySpinPopupHandler.isAlarm = true;
		dailySpinWarnning.SetActive(true);
		dailySpinTurnOn.SetActive(true);
		dailySpinTurnOff.SetActive(false);
	}

	#region Event

	void OnChangedItem(PriveLio.InventoryItem item, int count)
	{
		// The count updates only while some other popup is open. With no popup, or during the spin
		// and all-star popups, it is left alone; the spin popup's close callback refreshes it
		// through SetCurrentCoin.
		if (Scene.CurrentPopup() == null || Scene.CurrentPopup().name == "DailySpinPopup" || Scene.CurrentPopup().name == "All3StarPopup" || Scene.CurrentPopup().name == "RewardAll3StarPopup") {
			// during dailyspin not set coin count
			return;
		}

		UpdateCoinCountInfo();
	}

	public void SetCurrentCoin()
	{
        // Animates the counter from its current text to the wallet total over half a second.
        int count = Wallet.GetItemCount("coin");

        TextMeshEx.IncreaseNumberWithAnimation (coinCount, count, 0.5f);			
	}

	void UpdateCoinCountInfo()
	{
		int count = Wallet.GetItemCount("coin");
		// A non-negative TempGetCoinAfterGame is held back from the display so that
		// SendCoinFromMapToOverlay can fly those coins in. Example: wallet 1200 with 200 held back
		// shows "1,000". The format groups thousands, and 0 prints as "0".
		if (Director.TempGetCoinAfterGame < 0) {
			coinCount.text = string.Format("{0:#,###0}", count);
		} else {
			coinCount.text = string.Format("{0:#,###0}", (count - Director.TempGetCoinAfterGame));
		}
	}

	void UpdateStarInfo()
	{
		totalStarCount.text = string.Format("{0:#,###0}", DataContainer<Data.Root>.Data.TotalStarCount);
	}

	void OnEscape()
	{
		BMSoundHelper.Play("button_click" ,false ,1);

		// Closes an open panel at once, with no tween, and restores the spin button. With nothing
		// open, the back key queues the quit popup.
		if (openedLobby) {			
			isAnimating = false;
			rightform.transform.localPosition = new Vector3(7.6f, 0.05f, -7f);
			customCurtain.SetActive(false);
			milestonePointer.SetActive(false);
			dailyBonusPointer.SetActive(false);
			openedLobby = false;
			SetDailySpin();
		} else {
			Scene.QueuePopup ("QuitPopup");
		}
	}

	void OnClickCoinStore()
	{
        // Clicks are ignored while the map is moving or the panel is sliding.
        if (WorldMapSceneHandler.isMove) return;
        if (isAnimating)
		{
			return;
		}

		BMSoundHelper.Play("button_click" ,false ,1);
		Scene.ShowPopup ("StorePopup");
	}

	void OnClickSetting(tk2dUIItem item)
	{
        if (WorldMapSceneHandler.isMove) return;
        if (isAnimating)
		{
			return;
		}

		BMSoundHelper.Play("button_click" ,false ,1);
		Scene.ShowPopup ("SettingPopup");
	}

	void OnClickGoToLastLevel(tk2dUIItem item)
	{
        if (WorldMapSceneHandler.isMove) return;
        if (isAnimating)
		{
			return;
		}

		BMSoundHelper.Play("button_click" ,false ,1);
		Scene.SendMessage<WorldMapSceneHandler>("GoToLastLevel");
	}

	void OnClickGameService(tk2dUIItem item)
	{
		if (WorldMapSceneHandler.isMove) return;
		if (isAnimating) {
			return;
		}

		BMSoundHelper.Play("button_click", false, 1);
		Scene.ShowPopup ("GameServicePopup");
	}

	public void ShowDailySpinPopup(bool isGoldSpin = false)
	{
        // After the popup returns, the coin counter and the spin timer are refreshed.
        Scene.ShowPopup("DailySpinPopup", isGoldSpin, (result) =>
        {
            SetCurrentCoin();
            SetRewardTime();
        });
  
    }

    void OnClickDailySpin(tk2dUIItem item)
	{
        if (WorldMapSceneHandler.isMove) return;
        if (isAnimating)
		{
			return;
		}

		BMSoundHelper.Play("button_click" ,false ,1);

        ShowDailySpinPopup();
    }

	void OnClickDailyBonus(tk2dUIItem item)
	{
        if (WorldMapSceneHandler.isMove) return;
        // The warning is cleared even when the click is then ignored because a slide is running.
        dailyBonusWarnning.SetActive(false);

        if (isAnimating)
		{
			return;
		}

		BMSoundHelper.Play("button_click" ,false ,1);

        // Open on the bonus closes the panel, open on milestones switches the content, and closed
        // opens the panel and fills it.
        if (openedLobby)
		{
			if(type == TYPE.DAILYBONUS) {
				CloseRightForm(null);
			}
			else {
				SetDailyBonus();
			}
		}
		else
		{
			OpenRightForm();
			SetDailyBonus();
		}
	}

	/// <summary>
	/// Rebuilds the candy tree panel from PlayerPrefs, computing daysSinceBonusDate as
	/// SetDailyBonusTime does. A value of -1 means the tree was watered today, so the timer runs
	/// and the water buttons are hidden; any other value shows the water button. isFromSpinPopup is
	/// passed after a spin reward, when the stored index has already advanced past the day just
	/// claimed.
	/// </summary>
	void SetDailyBonus(bool isFromSpinPopup = false)
	{
		title.text = "Daily Bonus";
		subTitle.text = "Candy tree";

		chaTextRoot.SetActive (true);
		aniWaterRoot.SetActive (false);

		notiDailyBonus.SetActive (false);
		dailySpin.SetActive (false);
		dailyBonusPointer.SetActive (true);
		milestonePointer.SetActive (false);

		System.DateTime rewardTime = new System.DateTime();
		// The modulo wraps the cycle: after the seventh day the stored 7 reads back as 0.
		rewardIndex = PlayerPrefs.GetInt ("dailyBonusIndex", 0) % 7;
		System.DateTime.TryParse(PlayerPrefs.GetString("dailyBonusDate", System.DateTime.Today.ToString()), out rewardTime);

		int daysSinceBonusDate = (System.DateTime.Today - rewardTime).Days;

		StopCoroutine ("CoDailyBonusTimer");

		bool allGrowed = false;

		if (daysSinceBonusDate == -1) {
			// have claimed today's reward
			if (rewardIndex == 1) {
				chaText.text = "Thanks! Give more water to the trees tommorrow for sweet rewards";
			} else {
				chaText.text = "Great! Here's a sweet treat for you!";
			}
			StartCoroutine("CoDailyBonusTimer");
			timer.SetActive(true);

			btnWater.SetActive (false);
			btnAdGroup.SetActive (false);

			candyTree.material.shader = blendVertexColorShader;
			happyCha.SetActive (true);
			sadCha.SetActive (false);
		} else if (daysSinceBonusDate == 0 || (rewardIndex == 0 && daysSinceBonusDate != 0)) {
			if (rewardIndex == 0) {
				chaText.text = "It's time to water the Candy Tree.";
			} else {
				chaText.text = "Please water the Candy Tree!";
			}

			timer.SetActive (false);

			if (RewardAd.IsAdInterstitialReward("DailyRewardPopup"))
			{
				btnAdGroup.SetActive (false);
				btnWater.SetActive (true);
			}
			else
			{
				btnAdGroup.SetActive (false);
				btnWater.SetActive (true);
			}

			candyTree.material.shader = blendVertexColorShader;
			happyCha.SetActive (true);
			sadCha.SetActive (false);
		} else {
			chaText.text = "Please water the Candy Tree!";
			timer.SetActive (false);

			if (RewardAd.IsAdInterstitialReward("DailyRewardPopup"))
            {
                btnAdGroup.SetActive (false);
				btnWater.SetActive (true);
			}
			else
            {
                btnAdGroup.SetActive (false);
				btnWater.SetActive (true);
			}

			candyTree.material.shader = blendVertexColorShader;
			happyCha.SetActive (true);
			sadCha.SetActive (false);
		}

		// Steps back to the day just claimed so the attend items mark it, then restores the index.
		// Example: a stored 3 gives rewardIndex 3, and the items receive 2.
		if (isFromSpinPopup) {
			rewardIndex--;
		}

		for (int i = 0, iCnt = attendItems.Length; i < iCnt; i++) {
			// Day numbers passed to each item are 1-based.
			attendItems [i].SetAttendItem (i + 1, rewardIndex, daysSinceBonusDate == -1, isFromSpinPopup);
		}

		if (isFromSpinPopup) {
			rewardIndex++;
		}

		for (int i = 0, iCnt = candies.Length; i < iCnt; i++) {
			// Tweens are killed and scale reset so an interrupted grow animation cannot leave a
			// partial scale. Candies for days before rewardIndex are shown; for example,
			// rewardIndex 3 shows candies 0, 1 and 2.
			HOTween.Kill(candies[i].transform);
			candies [i].transform.localScale = Vector3.one;
			candies [i].gameObject.SetActive (i < rewardIndex);

			if (allGrowed) {
				candies[i].material.shader = grayColorShader;
			} else {
				candies[i].material.shader = blendVertexColorShader;
			}
		}

		for (int i = 0, iCnt = flowers.Length; i < iCnt; i++) {
			if (allGrowed) {
				flowers [i].material.shader = grayColorShader;
			} else {
				flowers [i].material.shader = blendVertexColorShader;
			}
		}

		type = TYPE.DAILYBONUS;
		dailyBonusRoot.SetActive (true);
		milestone.SetActive (false);
	}

	IEnumerator CoDailyBonusTimer()
	{
		System.DateTime rewardTime = new System.DateTime();
		// Unlike SetDailyBonusTime, there is no default here, so a missing key yields MinValue and
		// the loop ends at once.
		System.DateTime.TryParse(PlayerPrefs.GetString("dailyBonusDate"),out rewardTime);

		System.TimeSpan remain = rewardTime - System.DateTime.Now;

		while (remain.Seconds > 0 || remain.Minutes > 0 || remain.Hours > 0) {
			remain = rewardTime - System.DateTime.Now;
			nextDailyBonusTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remain.Hours, remain.Minutes, remain.Seconds);
			yield return new WaitForSeconds(1f);
		}

		// When the countdown ends, the warning returns and the panel refreshes if it is showing
		// the bonus.
		dailyBonusWarnning.SetActive (true);

		if(openedLobby && type == TYPE.DAILYBONUS) {
			SetDailyBonus ();
		}
	}

	public void OnClickAdButton(tk2dUIItem item)
	{
        // Watering proceeds whether or not the ad completed; only isDoubleReward differs.
        RewardAd.ShowVideoAds("DailyRewardPopup", isSuccess =>
        {
            if (isSuccess) isDoubleReward = true;
            else isDoubleReward = false;

            OnClickWater(null);
        });
    }

    public void OnClickNewDailybonusAdButton(tk2dUIItem item)
    {
        RewardAd.ShowVideoAds("DailyRewardPopup", isSuccess =>
        {
            // On success, SetRewardItem runs again with isDoubleReward set, replaying the reward
            // animation with "x2". The claim button is enabled right away rather than after
            // CoShowClaimBtn's delay. A failed ad leaves the current reward display as it is.
            if(isSuccess)
            {
                isDoubleReward = true;
                ObjAdDailyBonusRewardBtn.SetActive(false);
                SetRewardItem();
                claimBtn.SetActive(true);
            }
            else
            {
                isDoubleReward = false;
            }
        });
    }

    void OnClickWater(tk2dUIItem item)
	{
		btnWater.SetActive (false);
		btnAdGroup.SetActive (false);

		StartCoroutine (CoShowWater ());
	}

	/// <summary>
	/// Watering timeline: the can appears, tilts after 1.5 s, water starts 0.5 s later, the can
	/// slides away after another 1.5 s, and the candy grows 1 s after that. The reward is shown and
	/// progress saved about 5.5 s after the start.
	/// </summary>
	IEnumerator CoShowWater()
	{
		HOTween.Kill(sprinklingCan.transform);
		HOTween.Kill(aniWaterRoot.transform);

		chaTextRoot.SetActive (false);
		particleWater.Stop ();

		aniWaterRoot.SetActive (true);
		aniWaterRoot.transform.localPosition = new Vector3 (-9.8f, 5.7f, -6f);
		sprinklingCan.transform.rotation = Quaternion.Euler (0, 0, 0);

		yield return new WaitForSeconds(1.5f);

		HOTween.To (sprinklingCan.transform, 1f, "localRotation", Quaternion.Euler (0, 0, -35));

		yield return new WaitForSeconds(0.5f);

		particleWater.Play ();

		yield return new WaitForSeconds(1.5f);

		HOTween.To (aniWaterRoot.transform, 1f, "localPosition", new Vector3 (-24f, 5.7f, -6f));

		yield return new WaitForSeconds(1f);

		aniWaterRoot.SetActive (false);

		// candies is indexed by rewardIndex (0 to 6), so it needs one renderer per day.
		candies [rewardIndex].transform.localScale = new Vector3 (0, 0, 1);
		candies [rewardIndex].gameObject.SetActive (true);
		HOTween.To (candies [rewardIndex].transform, 0.3f, "localScale", Vector3.one);

		yield return new WaitForSeconds(1f);

        ObjAdDailyBonusRewardBtn.SetActive(true);

        // The first display shows "x1"; the ad button can double it afterwards.
        isDoubleReward = false;

		SetRewardItem ();

		// Stores the next index and tomorrow's date, which makes daysSinceBonusDate -1 for the
		// rest of today. Example: index 6 is saved as 7 and reads back as 0 through the modulo.
		PlayerPrefs.SetInt ("dailyBonusIndex", rewardIndex + 1);
		PlayerPrefs.SetString ("dailyBonusDate", System.DateTime.Today.AddDays (1).ToString("yyyy/MM/dd"));
		PlayerPrefs.Save ();

		timer.SetActive (false);
	}

	void SetRewardItem()
	{
		int rewardCount = 1;

		if (isDoubleReward) {
			rewardCount = 2;
		}

		// "spin" uses the dedicated spin icon object, "goldspin" uses itemIcon at scale 1.9, and
		// every other id uses itemIcon at 1.5.
		if (itemids [rewardIndex] == "spin") {
			spinIcon.SetActive (true);
			itemIcon.gameObject.SetActive (false);
			itemIconText.text = "x" + rewardCount;
			AnimationReward ();
		} else if (itemids[rewardIndex] == "goldspin") {
            spinIcon.SetActive(false);
            itemIcon.scale = new Vector3(1.9f, 1.9f, 1f);
            itemIcon.gameObject.SetActive(true);
			itemIconText.text = "x" + rewardCount;
			itemIcon.spriteName = itemSpriteNames [rewardIndex];
			AnimationReward ();
		} else {
			spinIcon.SetActive (false);
			itemIcon.gameObject.SetActive (true);
			itemIcon.scale = new Vector3(1.5f, 1.5f, 1f);
			// Only this branch credits the wallet; the spin kinds are granted through the popup
			// that OnClickClaim opens.
			Wallet.Gain (itemids [rewardIndex], 1, "DailyBonus");
			itemIcon.spriteName = itemSpriteNames [rewardIndex];
			itemIconText.text = "x" + rewardCount;
			AnimationReward ();
		}
	}

	void AnimationReward()
	{
		HOTween.Kill (rewardAni.transform);
		rewardAni.transform.localScale = Vector3.zero;

		rewardRoot.SetActive (true);
		claimBtn.SetActive (false);

		Sequence rewardOpen = new Sequence ();

		// Scales the reward from zero to full size over 0.3 s with an overshooting ease. The
		// callback at 0.5 s starts CoShowClaimBtn, so the claim button appears about 1.6 s after
		// the animation begins.
		rewardOpen.Append (HOTween.To (rewardAni.transform, 0.3f, new TweenParms ()
			.Prop ("localScale", new Vector3 (1f, 1f, 1f))
			.Ease (EaseType.EaseOutBack)));


		rewardOpen.InsertCallback (0.5f, () =>
      {
        StartCoroutine (CoShowClaimBtn ());
      });
      rewardOpen.Play ();
    }

	IEnumerator CoShowClaimBtn()
	{
		yield return new WaitForSeconds(1.1f);
		claimBtn.SetActive (true);
	}

	void OnClickClaim(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click" ,false ,1);

        rewardRoot.SetActive(false);

        // The callback runs when the slide completes, before CloseRightForm restores the spin and
        // right-form state. It opens the spin popup for spin rewards, using the gold variant for
        // "goldspin".
        CloseRightForm(()=>
        {
            if (itemids[rewardIndex] == "spin")
            {
                ShowDailySpinPopup();
            }
            else if (itemids[rewardIndex] == "goldspin")
            {
                ShowDailySpinPopup(isGoldSpin:true);
            }
        });        
    }

	void OnClickRevive(tk2dUIItem item)
	{
		BMSoundHelper.Play("button_click" ,false ,1);

		// Costs 15 coins and opens the store when the wallet has fewer. Setting the date to today
		// makes daysSinceBonusDate 0, so the tree can be watered again while the cycle index is
		// kept.
		if (Wallet.GetItemCount ("coin") < 15) {
			Scene.ShowPopup ("StorePopup");
		} else {
			PlayerPrefs.SetString ("dailyBonusDate", System.DateTime.Today.ToString("yyyy/MM/dd"));
			PlayerPrefs.Save ();

			Wallet.Use ("coin", 15);
			Wallet.Save ();

			SetCurrentCoin ();
			SetDailyBonus ();
		}
	}

	void OnClickRestart(tk2dUIItem item)
	{
		// Restarts the cycle at day 0 with the bonus due today.
		PlayerPrefs.SetInt ("dailyBonusIndex", 0);
		PlayerPrefs.SetString ("dailyBonusDate", System.DateTime.Today.ToString("yyyy/MM/dd"));
		PlayerPrefs.Save ();

		SetDailyBonus ();
	}

	void OnClickMilestone(tk2dUIItem item)
	{
        if (WorldMapSceneHandler.isMove) return;
        milestoneWarnning.SetActive(false);

        if (isAnimating) {
            return;
        }
        BMSoundHelper.Play("button_click", false, 1);

        // Uses the same toggle as the daily bonus button, keyed on TYPE.MILESTONE.
        if (openedLobby) {
			if(type == TYPE.MILESTONE) {
				CloseRightForm(null);
			}
			else {
				SetMileStone ();
			}
		} else {
			OpenRightForm();
			SetMileStone();
		}
	}

	void SetMileStone()
	{
		// title
		title.text = "Adventure";
		subTitle.text = "Map";

		SetBadges ();

		dailyBonusRoot.SetActive (false);
		milestone.SetActive (true);
		type = TYPE.MILESTONE;

		if (isFirstClickMilestone) {
			isFirstClickMilestone = false;

			// Centres the current theme's badge on the first open. The badge y minus 4.5 gives 7 ×
			// index; half the visible length is subtracted, the result is clamped to the
			// scrollable range, and it is divided to get a 0-to-1 value. Example: index 3 with
			// visible length 10 and content 29 gives 21 − 5 = 16, and 16 / 19 ≈ 0.84. badges must
			// already include the current theme.
			float posY = badges [DataContainer<Data.Root>.Data.currentTheme.Index].transform.localPosition.y - 4.5f;
			posY -= scroll.VisibleAreaLength * 0.5f;
			posY = Mathf.Max (0f, posY);
			posY = Mathf.Min (posY, scroll.ContentLength - scroll.VisibleAreaLength);

			scroll.Value = posY / (scroll.ContentLength - scroll.VisibleAreaLength);
		}

		notiDailyBonus.SetActive (false);
		dailySpin.SetActive (false);
		milestonePointer.SetActive (true);
		dailyBonusPointer.SetActive (false);
        // The visible length is the world-space distance between the top and bottom marker
        // transforms.
        scroll.VisibleAreaLength = scrollViewTopPos.position.y - scrollViewBottomPos.position.y;
    }

	/// <summary>
	/// Slides the panel to the closed x of 7.6 over 0.2 s. On completion the callback runs first,
	/// then the content is hidden, the spin and right-form state is rebuilt, and the flags are
	/// cleared.
	/// </summary>
	void CloseRightForm(Action callback)
	{
		isAnimating = true;
		Vector3 desRight = new Vector3 (7.6f, 0.05f, -7f);

		Sequence right = new Sequence (new SequenceParms ()
			.OnComplete (() =>
				{
				if (callback != null) {
					callback();
				}

				dailyBonusRoot.SetActive (false);
				milestonePointer.SetActive (false);
				dailyBonusPointer.SetActive (false);

				SetDailySpin();
				SetRightForm();

				customCurtain.SetActive (false);
				openedLobby = false;
				isAnimating = false;
			}));

		right.Insert (0f, HOTween.To (
			rightform.transform, .2f, "localPosition", desRight
		));

		right.Play ();
	}

	void OpenRightForm()
	{
		isAnimating = true;
		// The curtain appears immediately, but openedLobby becomes true only when the slide to x
		// -2.8 completes.
		customCurtain.SetActive (true);
		Vector3 desRight = new Vector3 (-2.8f, 0.05f, -7f);

		Sequence right = new Sequence (new SequenceParms ()
			.OnComplete (() =>
				{
				openedLobby = true;
				isAnimating = false;
			}));

		right.Insert (0f, HOTween.To (
			rightform.transform, .2f, "localPosition", desRight
		));

		right.Play ();
	}

	public void OpenRightFormAfterGettingReward()
	{
		StartCoroutine(CoOpenRightFormAfterGettingReward());
	}

	/// <summary>
	/// Runs after a spin reward. The panel opens with the index stepped back, the attend item for
	/// the day just claimed plays its get animation after 1 s, and the panel closes 1 s later.
	/// </summary>
	IEnumerator CoOpenRightFormAfterGettingReward()
	{
		// SPIN 팝업 닫기
		Scene.ClosePopup("DailySpinPopup");

		OpenRightForm ();
		SetDailyBonus (true);

		yield return new WaitForSeconds(1f);

		// An index of 0 means the claimed day was the seventh and the index wrapped. Using 7
		// reaches attendItems[6]; for example, a stored 7 reads as 0, becomes 7, and targets item
		// 6.
		if (rewardIndex == 0) {
			rewardIndex = 7;
		}

		attendItems [rewardIndex - 1].ShowGetItem ();

		yield return new WaitForSeconds(1f);

		CloseRightForm (null);
	}

	void OnClickMilestoneCurtain(tk2dUIItem item)
	{
		CloseRightForm (null);
	}
	#endregion

	#region Movement

	public void CloseMilestone()
	{
		if (isAnimating)
		{
			return;
		}

		// Forcing openedLobby makes OnClickMilestone close the panel when milestones are showing,
		// or switch to milestones otherwise. This is skipped while a slide runs or the map moves.
		openedLobby = true;
		OnClickMilestone(null);
	}

	public void ShowCollectAllStar(Dictionary<string, object> parm)
	{
		ResetEffect();

        // parm must hold an int "themeIndex" and a screen-space Vector3 "starBoxPos", or the casts
        // throw. The badge sprite cycles through ten names; for example, themeIndex 12 gives
        // "obj_crystalball_theme3".
        int themeIndex = (int)parm["themeIndex"];
		Vector3 starBoxPos = (Vector3)parm["starBoxPos"];
		starBoxPos = cam.ScreenToWorldPoint(starBoxPos);



		badge.transform.position = starBoxPos;
		badgeMg.spriteName = "obj_crystalball_theme" + (1 + (themeIndex % 10));
		badge.SetActive(true);
		badgeDone.SetActive(true);

		StartCoroutine(CoGetBadgeEffect());

		// The coin starts 1.1 units left of the star box and flies to the coin counter.
		starBoxPos.x -= 1.1f;
		coin.transform.position = starBoxPos;
        coin.SetActive(true);

        Vector3 targetPos = coinCount.transform.position;
        ShowEffectPop(coin, targetPos, new Action(() =>
        {
            BMSoundHelper.Play("coin2", false, 1);
            SetCurrentCoin();
        }));
    }

    public void ShowEpisodeClear(Dictionary<string, object> parm)
	{
		ResetEffect();

		// parm must hold these four keys, plus "themeObj" when isLastLevel is true, because
		// CoShowCampFireEffect reads it.
		Data.Theme fromTheme = (Data.Theme)parm ["fromTheme"];
		bool isLastLevel = (bool)parm["isLastLevel"];
		Episode fEpisode = (Episode)parm ["fEpisode"];
		LevelItem levelObj = (LevelItem)parm ["levelObj"];

		coin.SetActive (true);

		// Maps the level item into overlay space by applying its offset from the scene root to
		// this overlay's position, so the two spaces are treated as sharing scale.
		Vector3 effectRootPos = base.transform.position - (Scene.CurrentScene().gameObject.transform.position - levelObj.transform.position);
		effectRoot.transform.position = effectRootPos;

		Vector3 targetPos = coinCount.transform.position;
		ShowEffectPop(coin, targetPos, new Action(() =>
			{
				BMSoundHelper.Play("coin2", false, 1);
				// Coins are granted and the reward is marked and saved only when the coin lands.
				Wallet.Gain("coin", fEpisode.rewardCoin, "clear");
				Wallet.Save();
				SetCurrentCoin();
				fEpisode.record.GainedReward = true;
				fEpisode.SaveContext();
			}));

		if (isLastLevel) {
			fire.SetActive (true);
			StartCoroutine (CoShowCampFireEffect (parm));

			badgeMg.spriteName = "obj_crystalball_theme" + (1+(fromTheme.Index % 10));
			badge.SetActive (true);
			badgeDone.SetActive (false);
			StartCoroutine (CoGetBadgeEffect ());
		}
	}

	IEnumerator CoShowCampFireEffect (Dictionary<string, object> parm)
	{
		// The fire flies to the theme's campfire position, and the map's own fire is switched on 2
		// s later.
		WorldMapTheme themeObj = (WorldMapTheme)parm ["themeObj"];
		GameObject fireInWorldMap = themeObj.GetFire ();
		Vector3 targetFirePos = base.transform.position - (Scene.CurrentScene().gameObject.transform.position - fireInWorldMap.transform.position);
		ShowEffectPop(fire, targetFirePos, null);

		yield return new WaitForSeconds (2f);
		themeObj.ShowFire ();

		yield return new WaitForSeconds (1f);
	}

	IEnumerator CoGetBadgeEffect()
	{
		// The badge flies to the milestone button. SetBadges adds any newly reached theme, and the
		// button warning appears after 2 s.
		Vector3 targetBadgePos = btnMilestone.transform.position;
		ShowEffectPop (badge, targetBadgePos, null);


		SetBadges();
		yield return new WaitForSeconds (2f);
		milestoneWarnning.SetActive (true);
	}

	void ResetEffect()
	{
		// Hides the three effect objects and returns them to their Awake positions at unit scale,
		// ready for the next effect.
		coin.SetActive (false);
		fire.SetActive (false);
		badge.SetActive (false);

		coin.transform.localPosition = orgCoinPos;
		fire.transform.localPosition = orgFirePos;
		badge.transform.localPosition = orgBadgePos;

		coin.transform.localScale = Vector3.one;
		fire.transform.localScale = Vector3.one;
		badge.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Runs a two-second sequence. In the first second the object bounces along a curve through a
	/// point 0.7 left and 3 up to a rest point 0.7 left and 0.3 down; in the next second it eases
	/// to the target, whose z is lowered by 3. On completion the optional callback runs and the
	/// object is hidden.
	/// </summary>
	void ShowEffectPop(GameObject go, Vector3 targetPos, Action callback)
	{
		targetPos.z -= 3.0f;

		Vector3 startPos = go.transform.position;
		Vector3 stopPos = new Vector3(startPos.x - 0.7f, startPos.y - 0.3f, startPos.z);
		Vector3[] PATH = new Vector3[] { new Vector3(startPos.x - 0.7f, startPos.y + 3, startPos.z), stopPos };

		// 점프
		Sequence seq = new Sequence(new SequenceParms().OnComplete(() =>
	    {
        if (callback != null) callback();
        go.SetActive(false);
        }));

		TweenParms parms = new TweenParms()
			.Prop("position", new PlugVector3Path(PATH, PathType.Curved))
			.Ease(EaseType.EaseOutBounce);

	    seq.Insert(0f, HOTween.To(go.transform, 1f, parms));

		parms = new TweenParms()
			.Prop("position", targetPos)
			.Ease(EaseType.EaseInOutSine);

	    seq.Insert(0f+1f, HOTween.To(go.transform, 1f, parms));
		seq.Play();
	}



	public void SendCoinFromMapToOverlay(GameObject _fromObject)
	{
		// The map object's world position goes to screen space through the scene camera, then to
		// world space through this overlay's camera.
		Vector3 targetPos = new Vector3();

		// 해당 아이템의 youworld position을 카메라의 viewport좌표로 변환
		targetPos = Scene.SceneCamera.WorldToScreenPoint(_fromObject.transform.position);
		// viewport 좌표를 Ortho 카메라의 월드좌표로 변환
		targetPos = cam.ScreenToWorldPoint(targetPos);

		GameObject _coin = BMPool.GetItem("Clear/WorldMapEffectCoin", this.gameObject.transform);
		GameObject _createEffect = BMPool.GetItem("Clear/CoinPang", this.gameObject.transform);
        // The coin is placed at z −5 and the burst effect at z −4 relative to the converted point.
        targetPos.z -= 5;
		_coin.transform.position = targetPos;
        targetPos.z += 1;
		_createEffect.transform.position = targetPos;
		_createEffect.transform.Find("pang").GetComponent<ParticleSystem>().Play();

		Vector3 coinPos = coinIcon.transform.position;
        coinPos.z -= 2;
		float duration = 1.5f;

		// Over 1.5 s the coin flies to the coin icon, growing to double size in the first half and
		// shrinking back in the second.
		Sequence sequence = new Sequence ();

		//이동
		TweenParms tweenParms = new TweenParms ()
            .Prop ("position", coinPos)
			.OnComplete (() => {
				_coin.SetActive(false);
				_createEffect.SetActive(false);

                GameObject e = BMPool.GetItem("Clear/CoinGlow", coinIcon.transform);
                e.transform.localPosition = new Vector3(0f, 0f, -1f);
                e.GetComponent<ParticleSystem>().Play();

				// On arrival the counter shows the full wallet, and TempGetCoinAfterGame is reset
				// to -1 so UpdateCoinCountInfo stops holding coins back.
				int count = Wallet.GetItemCount("coin");
				coinCount.text = string.Format("{0:#,###0}", count);
				Director.TempGetCoinAfterGame = -1;
			});

		sequence.Insert (0f, HOTween.To (_coin.transform, duration, tweenParms));

		//확대
		tweenParms = new TweenParms ()
				.Prop ("localScale", Vector3.one * 2);
		sequence.Insert (0f, HOTween.To (_coin.transform, duration / 2f, tweenParms));

		//축소
		tweenParms = new TweenParms ()
				.Prop ("localScale", Vector3.one);
		sequence.Insert (duration / 2f, HOTween.To (_coin.transform, duration / 2f, tweenParms));

		sequence.Play ();
	}

    #endregion
}
