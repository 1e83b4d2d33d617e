/*
 * The world map's features and popups as the Player drives them from the start: the store (unpaid),
 * buying an item in play, settings, how to play, the daily spin, the daily bonus tree, the star
 * boxes, the reward, quit, rate and feedback, ad-free and episode-clear popups, the overlay's own
 * buttons; then the rules under them: buy prices and too few coins, the spin's once a day, the
 * tree's streak, star box rewards given once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Data;
using Newtonsoft.Json;
using Player;
using PriveLio;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using static TestGame;

/// <summary>
/// Each test drives a Player session and then reads static state such as Scene, Wallet, PlayerPrefs
/// and Host.Objects, so the helpers and assertions see whichever session was started last; a test
/// that calls Map a second time on the same folder is checking what was saved.
/// </summary>
public class PopupTests
{
	/// <summary>
	/// Day-only format in which the daily bonus tree's dates are compared as strings, so a time
	/// part here would make the equality checks fail.
	/// </summary>
	const string DAY = "yyyy/MM/dd";

	// A save with levels 1..cleared won with three stars, and more PlayerPrefs.
	internal static string Save(int cleared, params (string key, object value)[] more)
	{
		// Each level record is itself a JSON string nested inside the prefs object, so
		// SerializeObject escapes it; Save(2), for example, yields keys Level1 and Level2, each
		// holding {"Cleared":true,"Grade":3}.
		var prefs = new Dictionary<string, object>();
		for (int i = 1; i <= cleared; i++) prefs["Level" + i] = "{\"Cleared\":true,\"Grade\":3}";
		// The extra pairs are applied after the levels, so a pair with the same key, even a
		// LevelN, overwrites the default.
		foreach (var (key, value) in more) prefs[key] = value;
		return NewSave(JsonConvert.SerializeObject(prefs));
	}

	/// <summary>
	/// Null when no popup is open, which lets tests assert null to mean every popup has closed.
	/// </summary>
	static string Top() { return Scene.CurrentPopup() != null ? Scene.CurrentPopup().name : null; }

	/// <summary>
	/// True if any object with that name is active in the hierarchy, so one active duplicate is
	/// enough.
	/// </summary>
	static bool Active(string name) { return Host.Objects.Any(g => g.name == name && g.activeInHierarchy); }

	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>
	/// Read live from the wallet on each access, so it always reflects the session run last.
	/// </summary>
	static int Coins { get { return Wallet.GetItemCount("coin"); } }

	// Level 10 (its items have the hammer) playing, levels 1-9 won before.
	static Session PlayingLevel10(params (string key, object value)[] more)
	{
		// With levels 1 to 9 won, Level10 is the next open ball; the session taps it, presses Play
		// on the ready popup and waits three seconds so the board is playing.
		Session s = Map(Save(9, more));
		s.Run("tap Level10");
		s.Run("send LevelReadyPopup OnClickPlay");
		s.Run("wait 3");
		return s;
	}

	// The world map with the old version's daily spin button instead of the daily bonus tree.
	static Session OldVersionMap(string dir)
	{
		var s = new Session(dir);
		s.Start();
		// Set between Start and the frames, so the version is already in place while the world map
		// is shown.
		Director.verScore = 114;
		s.Run("frames 60");
		return s;
	}

	#region Jobs
	[Fact]
	public void TheStoreSellsNothingUnpaidRestoresNothingShowsMorePacksAndHidesWhatIsOwned()
	{
		// Owning adsfree hides its store entry, and jennyspack stays hidden until More is pressed,
		// so only 35coins starts active.
		Session s = Map(Save(0, ("Wallet", "{\"coin\":10,\"adsfree\":1}")));
		s.Run("send WorldOverlay OnClickCoinStore");
		s.Run("frames 2");
		Assert.Equal((true, false, false), (Active("35coins"), Active("adsfree"), Active("jennyspack")));
		// An unpaid tap leaves the 10 coins as they were, unlocks the scene again and keeps the
		// store on top.
		s.Run("tap 35coins");
		s.Run("frames 3");
		Assert.Equal(("StorePopup", 10, false), (Top(), Coins, Scene.IsLocked));
		s.Run("send StorePopup OnClickRestore");
		s.Run("frames 3");
		// Restore records the Restored flag but grants nothing; the one adsfree comes from the
		// save.
		Assert.Equal((1, 10, 1), (PlayerPrefs.GetInt("PriveLioPlatform.UncleBill.Restored"), Coins, Wallet.GetItemCount("adsfree")));
		s.Run("send StorePopup OnClickMoreBtn");
		Assert.Equal((true, false), (Active("jennyspack"), Active("moreBtn")));
	}

	[Fact]
	public void BuyingAHammerInPlayTakesSixtyCoinsAndGivesThree()
	{
		// HammerUnlocked makes the hammer button usable; 70 coins less the 60 price leaves 10, and
		// one buy gives 3 hammers.
		Session s = PlayingLevel10(("GameData", "{\"HammerUnlocked\":true}"), ("Wallet", "{\"coin\":70}"));
		s.Run("tap item_hammer");
		s.Run("frames 2");
		Assert.Contains("price (0, 0, 0): text \"60\"", s.Run("show BuyPopup"));
		s.Run("send BuyPopup CoOnClickBuy");
		Assert.Equal((10, 3), (Coins, Wallet.GetItemCount("hammer")));
		// After the 1.5-second wait the buy popup has closed and the game is back in PLAY.
		s.Run("wait 1.5");
		Assert.Equal((null, JMF_GAMESTATE.PLAY), (Top(), JMFUtils.GM.State));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SettingsTogglesPersistAcrossARestartAndTheSupportAndConsentButtonsOpenTheirs()
	{
		string dir = Save(0);
		Session s = Map(dir);
		s.Run("send WorldOverlay OnClickSetting");
		s.Run("frames 2");
		foreach (string toggle in new[] { "notification", "sfx", "bgm" })
			s.Run("tap " + toggle);
		Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("ReceiveNotification"), PlayerPrefs.GetInt("BMSoundHelper.EnableSFX"), PlayerPrefs.GetInt("BMSoundHelper.EnableBGM")));
		// The second line of Run's output is the URL that was opened, so the send must produce at
		// least two lines.
		Assert.StartsWith("opened mailto:", s.Run("send SettingPopup OnClickSuppoert").Split('\n')[1]);
		s.Run("send SettingPopup OnClickChangeConsent");
		Assert.True(Active("TOSWorld(Clone)"));
		// Quitting and reopening the same folder shows that the toggles come back off from the
		// save, not from memory.
		s.Run("quit");

		s = Map(dir);
		s.Run("send WorldOverlay OnClickSetting");
		s.Run("frames 2");
		string shown = s.Run("show SettingPopup");
		foreach (string toggle in new[] { "notification", "sfx", "bgm" })
			Assert.Contains(toggle + " (0, 0, 0): toggle off", shown);
	}

	[Fact]
	public void HowToPlayPagesToFiveOfFiveThenCloses()
	{
		Session s = Map(Save(0));
		s.Run("send WorldOverlay OnClickSetting");
		s.Run("send SettingPopup OnClickHowToPlay");
		Assert.Contains("text \"1/5\"", s.Run("show pageNum"));
		for (int i = 0; i < 4; i++)
		{
			s.Run("send HowToPlayPopup OnClickNext");
			// The 0.6-second wait lets each page turn finish before the next press; four presses
			// take 1/5 to 5/5.
			s.Run("wait 0.6");
		}
		Assert.Equal(("5/5", true, false), (Find<HowToPlayPopupHandler>().pageNum.text, Active("btnOk"), Active("btnNext")));
		s.Run("send HowToPlayPopup OnClickOk");
		s.Run("frames 2");
		// Closing the guide leaves SettingPopup on top, since the guide was opened over it.
		Assert.Equal("SettingPopup", Top());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheDailySpinButtonSpinsGrantsTheItemAndSetsTheNextSpinTime()
	{
		Session s = OldVersionMap(Save(3));
		Assert.True(Active("dailySpin") && Active("dailySpinTurnOn"));
		s.Run("send WorldOverlay OnClickDailySpin");
		s.Run("send DailySpinPopup OnClickStop");
		s.Run("wait 11");
		// The first spin ever stops on slot 5: 100 coins while theme 2's fifth level is shut.
		Assert.Equal(100, Coins);
		// The next spin time must land within the last minute before now plus one day.
		DateTime next = DateTime.Parse(PlayerPrefs.GetString("dailyRewardDate"));
		Assert.InRange(next, DateTime.Now.AddDays(1).AddMinutes(-1), DateTime.Now.AddDays(1));
		s.Run("send DailySpinPopup OnClickClaim");
		s.Run("wait 3");
		Assert.Equal((null, true, false), (Top(), Active("dailySpinTurnOff"), Active("dailySpinTurnOn")));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheDailyBonusTreeGivesDayOnesSpinThenNextDayDayTwosItemDoubledByAVideo()
	{
		string dir = Save(3);
		Session s = Map(dir);
		Assert.True(Active("btnDailyBonus"));
		s.Run("send WorldOverlay OnClickDailyBonus");
		s.Run("wait 0.5");
		s.Run("send WorldOverlay OnClickWater");
		s.Run("wait 8");
		// Watering on day one moves the streak index to 1 and sets the next watering date to
		// tomorrow.
		Assert.Equal((1, DateTime.Today.AddDays(1).ToString(DAY)), (PlayerPrefs.GetInt("dailyBonusIndex"), PlayerPrefs.GetString("dailyBonusDate")));
		s.Run("send WorldOverlay OnClickClaim");
		s.Run("wait 0.5");
		s.Run("send DailySpinPopup OnClickStop");
		s.Run("wait 11");
		s.Run("send DailySpinPopup OnClickClaim");
		s.Run("wait 3");
		Assert.Equal((null, 100), (Top(), Coins));
		// The same day the tree has nothing more to water.
		s.Run("send WorldOverlay OnClickDailyBonus");
		s.Run("wait 0.5");
		Assert.False(Active("btnWater"));
		s.Run("quit");

		s = Map(dir);
		// Setting the stored date to today makes the tree waterable again without a real day
		// passing.
		PlayerPrefs.SetString("dailyBonusDate", DateTime.Today.ToString(DAY));
		s.Run("send WorldOverlay OnClickDailyBonus");
		s.Run("wait 0.5");
		s.Run("send WorldOverlay OnClickWater");
		s.Run("wait 8");
		Assert.Equal(1, Wallet.GetItemCount("honey_brush"));
		s.Run("send WorldOverlay OnClickNewDailybonusAdButton");
		// The video doubles the single honey brush to 2 and the index reaches 2 for day two.
		Assert.Equal((2, 2), (Wallet.GetItemCount("honey_brush"), PlayerPrefs.GetInt("dailyBonusIndex")));
		Assert.Contains("text \"x2\"", s.Run("show itemIconText"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StarBoxesGiveTheHalfThenTheFullStarRewards()
	{
		// Save(4) gives theme 0 twelve stars, three per level, which is enough for both boxes.
		Session s = Map(Save(4));
		StarBox[] boxes = UnityEngine.Object.FindObjectsOfType<WorldMapTheme>().First(t => t.themeIndex == 0).starBoxes;
		s.Run("tap starBoxes0");
		s.Run("tap openBtn");
		s.Run("send All3StarPopup OnClickClaim");
		// Claim is sent twice; the half box gives 35 coins and one bomb lollipop, and then hides
		// itself.
		s.Run("send All3StarPopup OnClickClaim");
		s.Run("frames 3");
		Assert.Equal((null, 35, 1, false), (Top(), Coins, Wallet.GetItemCount("bomb_lollipop"), boxes[0].gameObject.activeSelf));
		s.Run("tap starBoxes1");
		s.Run("tap openBtn");
		s.Run("frames 3");
		s.Run("send RewardAll3StarPopup OnClickOK");
		s.Run("frames 3");
		// The full box adds 55 coins for a total of 90, plus one rainbow.
		Assert.Equal((null, 90, 1, false), (Top(), Coins, Wallet.GetItemCount("rainbow"), boxes[1].gameObject.activeSelf));
		Theme theme = Root.Data.themes[0];
		Assert.True(theme.record.GainedRewardHalfStarCount && theme.record.GainedRewardFullStarCount);
		// Theme index 0 is saved under the key Theme1, so the flag is read back from there.
		Assert.Contains("\"GainedRewardFullStarCount\":true", PlayerPrefs.GetString("Theme1"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheRewardPopupGivesItsItem()
	{
		Session s = Map(Save(0));
		// The grant happens as soon as the popup is queued, before any frame runs, so the count is
		// already 4.
		Scene.QueuePopup("RewardPopup", new RewardItem { Type = REWARD_ITEM_TYPE.MAGIC_WAND, Count = 4, Title = "Free Booster", From = "tutorial" });
		Assert.Equal(4, Wallet.GetItemCount("magic_wand"));
		Assert.Contains("text \"Magic Wand\"", s.Run("show itemName"));
		s.Run("send RewardPopup OnClickOK");
		s.Run("frames 2");
		Assert.Null(Top());
	}

	[Fact]
	public void EscapeOnTheMapOpensQuitAndQuitEndsThePlayer()
	{
		Session s = Map(Save(0));
		s.Run("key Escape");
		Assert.Equal("QuitPopup", Top());
		s.Run("send QuitPopup OnClickQuit");
		// The session's Quit flag shows that the Player stopped.
		Assert.True(s.Quit);
	}

	[Fact]
	public void HavingFunLeadsToRatingAndThanksOrToTheFeedbackMail()
	{
		Session s = Map(Save(0));
		Scene.QueuePopup("HavingFunPopup");
		s.Run("send HavingFunPopup OnClickYes");
		s.Run("frames 2");
		Assert.Contains("opened amzn://apps/", s.Run("send RatePopup OnClickRate"));
		s.Run("frames 2");
		// The Yes path ends at ThankyouPopup with the record marked as rated; the No path below
		// ends at the feedback mail.
		Assert.Equal(("ThankyouPopup", true), (Top(), Root.Data.gameData.record.Rated));
		s.Run("send ThankyouPopup OnClickOK");
		s.Run("frames 2");
		Scene.QueuePopup("HavingFunPopup");
		s.Run("send HavingFunPopup OnClickNO");
		s.Run("frames 2");
		Assert.Contains("opened mailto:", s.Run("send SendFeedbackPopup OnClickYes"));
		s.Run("frames 2");
		Assert.Null(Top());
	}

	[Fact]
	public void TheAdFreePopupCountsItsShowingAndSellsNothingUnpaid()
	{
		Session s = Map(Save(0));
		Scene.ShowPopup("ADFreePopup");
		// Showing the popup once counts one exposure and stamps RemoveAdsViewTime.
		Assert.Equal((1, true), (Root.Data.gameData.record.ADFreeTotalExposeCount, PlayerPrefs.HasKey("RemoveAdsViewTime")));
		s.Run("send ADFreePopup OnClickBuy");
		s.Run("frames 3");
		Assert.Equal((0, false, "ADFreePopup"), (Wallet.GetItemCount("adsfree"), Scene.IsLocked, Top()));
	}

	[Fact]
	public void PastTheFirstRunsHoldTheSecondInterstitialBringsTheAdFreeOfferOnTheMap()
	{
		Session s = Map(Save(0));
		// Three minutes pass on the map before the level is played; after leaving it two
		// interstitial impressions have been counted and the ad-free offer is on top.
		s.Run("wait 180");
		s.Run("tap Level1");
		s.Run("send LevelReadyPopup OnClickPlay");
		s.Run("wait 3");
		s.Run("key Escape");
		s.Run("send PausePopup OnClickQuit");
		s.Run("wait 3");
		Assert.Equal((2, "ADFreePopup"), (Context.AdManager.ImpressionCount, Top()));
	}

	[Fact]
	public void AFinishedEpisodesRewardIsPaidBackOnTheMap()
	{
		Session s = Map(Save(2));
		s.Run("tap Level2");
		s.Run("send LevelReadyPopup OnClickPlay");
		s.Run("wait 3");
		s.Run("key Escape");
		s.Run("send PausePopup OnClickQuit");
		s.Run("wait 3");
		// With levels 1 and 2 won, leaving level 2 shows the episode's clear popup paying +10.
		Assert.Contains("rewardCoin (0, 0, 0): text \"+10\"", s.Run("show EpisodeClearPopup"));
		s.Run("send EpisodeClearPopup OnClickOK");
		s.Run("wait 3");
		// OK pays the 10 coins once, marks the episode's reward as gained and updates the coin
		// counter.
		Assert.Equal((10, true), (Coins, Root.Data.themes[0].episodes[0].record.GainedReward));
		Assert.Contains("text \"10\"", s.Run("show coinCount"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheOverlayShowsCoinsAndStarsAndItsButtonsMoveTheMapOrOpenTheirPopups()
	{
		Session s = Map(Save(4, ("Wallet", "{\"coin\":25}")));
		// Four won levels give 12 stars next to the saved 25 coins.
		Assert.Equal(("25", "12"), (Find<WorldOverlayHandler>().coinCount.text, Find<WorldOverlayHandler>().totalStarCount.text));
		Transform cam = Scene.SceneCamera.transform;
		Assert.True(cam.position.y > 40f);
		s.Run("send WorldOverlay OnClickMilestone");
		s.Run("wait 0.5");
		Assert.Contains("text \"Lv. 5 - 16\"", s.Run("show contentContainer"));
		s.Run("tap Badge");
		s.Run("wait 1");
		// The badge scrolls the camera to y 0 on theme 0 and removes the curtain.
		Assert.Equal((0f, 0, false), (cam.position.y, Root.Data.currentTheme.Index, Active("customCurtain")));
		s.Run("send WorldOverlay OnClickGoToLastLevel");
		s.Run("wait 1");
		Assert.True(cam.position.y > 40f);
		s.Run("send WorldOverlay OnClickGameService");
		Assert.Equal(("GameServicePopup", true), (Top(), Active("signoutBtn")));
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region Rules
	[Fact]
	public void ABuyCostsTheItemsOwnPriceAndTooFewCoinsOpenTheStore()
	{
		Session s = PlayingLevel10(("GameData", "{\"HoneyBrushUnlocked\":true}"), ("Wallet", "{\"coin\":89}"));
		s.Run("tap item_spreader_brush");
		// The honey brush costs 90, so 89 coins cannot pay for it; the store opens instead, the
		// coins stay at 89 and no brush is given.
		Assert.Contains("price (0, 0, 0): text \"90\"", s.Run("show BuyPopup"));
		s.Run("send BuyPopup CoOnClickBuy");
		s.Run("frames 2");
		Assert.Equal(("StorePopup", 89, 0), (Top(), Coins, Wallet.GetItemCount("honey_brush")));
	}

	[Fact]
	public void TheDailySpinIsOfferedOnceADay()
	{
		// A stored next spin time one day ahead means today's spin is used up, so the button shows
		// off.
		Session s = OldVersionMap(Save(3, ("dailyRewardDate", DateTime.Now.AddDays(1).ToString("yyyy/MM/dd HH:mm:ss"))));
		Assert.True(Active("dailySpinTurnOff") && !Active("dailySpinTurnOn"));
		s.Run("send WorldOverlay OnClickDailySpin");
		DailySpinPopupHandler spin = Find<DailySpinPopupHandler>();
		// While the time has not come, the popup shows the timer in place of the stop button.
		Assert.Equal((false, true), (spin.stopBtn.activeSelf, spin.timer.activeSelf));
		s.Run("send DailySpinPopup OnClosePopup");
		s.Run("frames 2");
		// Moving the time one second into the past lets the same handler instance, shown again,
		// offer the spin.
		PlayerPrefs.SetString("dailyRewardDate", DateTime.Now.AddSeconds(-1).ToString("yyyy/MM/dd HH:mm:ss"));
		s.Run("send WorldOverlay OnClickDailySpin");
		Assert.Equal((true, false), (spin.stopBtn.activeSelf, spin.timer.activeSelf));
	}

	[Fact]
	public void AMissedDayIsRevivedForFifteenCoinsOrTheStreakRestarts()
	{
		// The streak stands at 3 with the last date two days back, which is a missed day.
		Session s = Map(Save(3, ("Wallet", "{\"coin\":20}"), ("dailyBonusIndex", 3), ("dailyBonusDate", DateTime.Today.AddDays(-2).ToString(DAY))));
		s.Run("send WorldOverlay OnClickDailyBonus");
		s.Run("wait 0.5");
		s.Run("send WorldOverlay OnClickRevive");
		// A revive takes 15 of the 20 coins and sets the date to today.
		Assert.Equal((5, DateTime.Today.ToString(DAY)), (Coins, PlayerPrefs.GetString("dailyBonusDate")));
		s.Run("send WorldOverlay OnClickRevive");
		// A second revive with only 5 coins opens the store and takes nothing.
		Assert.Equal(("StorePopup", 5), (Top(), Coins));
		s.Run("send StorePopup OnClickClose");
		s.Run("frames 2");
		s.Run("send WorldOverlay OnClickRestart");
		// Restart sets the streak back to 0 and the character's text asks for watering again.
		Assert.Equal(0, PlayerPrefs.GetInt("dailyBonusIndex"));
		Assert.Contains("It's time to water the Candy Tree.", s.Run("show chaText"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StarBoxesOfferTheirRewardsOnceAndOnlyForEnoughStars()
	{
		// Both of theme 1's flags are preset, so its two boxes start hidden.
		Session s = Map(Save(4, ("Theme1", "{\"IsOpened\":true,\"GainedRewardHalfStarCount\":true,\"GainedRewardFullStarCount\":true}")));
		WorldMapTheme[] themes = UnityEngine.Object.FindObjectsOfType<WorldMapTheme>().OrderBy(t => t.themeIndex).ToArray();
		// Ordered by theme index, the first two of the six boxes are theme 1's and are inactive;
		// the other four stay active.
		Assert.Equal(new[] { false, false, true, true, true, true }, themes.SelectMany(t => t.starBoxes).Select(b => b.gameObject.activeSelf));
		// Theme 2's first box wants its first episode's 15 stars.
		s.Run("tap starBoxes0");
		Assert.Contains("text \"0/15\"", s.Run("show starCount"));
		s.Run("tap openBtn");
		s.Run("frames 3");
		// With 0 of 15 stars, Open shows All3StarPopup and pays nothing.
		Assert.Equal(("All3StarPopup", 0), (Top(), Coins));
	}
	#endregion
}
