/*
 * The store, ads and online services: billing answers unpaid unless a test's store pays, the
 * rewarded videos' three a day, the cloud save and load through the Player, a quest's reward, the
 * game-service popup's sign-in and reports (through the Player), the consent screen.
 */
using System;
using System.Globalization;
using System.IO;
using com.amazon.device.iap.cpt;
using Data;
using PriveLio;
using PriveLio.Quest;
using PriveLio.Store;
using Player;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

/// <summary>
/// Tests that either set up the services directly with Start or drive them through Player sessions.
/// </summary>
public class ServicesTests
{
	/// <summary>
	/// Every SKU answers SUCCESSFUL, so a test that installs this as AmazonIapV2Impl.Instance gets
	/// paid purchases.
	/// </summary>
	class PaidStore : AmazonIapV2Impl
	{
		protected override string PurchaseStatus(string sku) { return "SUCCESSFUL"; }
	}

	/// <summary>
	/// A quest with fixed values whose tracking does nothing, so its state changes only when State
	/// is set.
	/// </summary>
	class HammerQuest : Quest
	{
		public override int GroupIndex { get { return 0; } }
		public override int Index { get { return 0; } }
		public override string Title { get { return "hammers"; } }
		public override string Description { get { return "hammers"; } }
		public override string RewardItemName { get { return "hammer"; } }
		public override int RewardCount { get { return 2; } }
		public override string ID { get { return "HAMMER"; } }
		public override void BeginTracking() { }
		public override void EndTracking() { }
	}

	// A fresh start of the player; clearSaves wipes what earlier runs saved.
	static void Start(bool clearSaves)
	{
		// The order matters: the host is reset, the prefs are optionally wiped, the platform is
		// initialised and the postfix is set, all before Root.Data is initialised.
		Host.Reset(typeof(Wallet).Assembly);
		if (clearSaves) PlayerPrefs.DeleteAll();
		Platform.Init();
		DataContainer<Root>.SetPostfix("A");
		Root.Data.Initialize();
	}

	static int Buy(string id, ref int answers)
	{
		ShopItem item = Context.UncleBill.GetShopItemByID(id);
		int calls = 0, paid = 0;
		// The callback grants the item's reward packages itself, as a purchase handler would, and
		// counts answers and paid ones separately.
		UncleBill.AskForBuy(item.GetPriceID(), item.consumable, ok =>
		{
			calls++;
			if (ok) foreach (ShopItem.Package package in item.rewards) Wallet.Gain(package.itemId, package.count, "iap");
			if (ok) paid++;
		});
		// Two frames let the store's answer arrive; answers adds up across calls through ref, and
		// the return is 1 for a paid buy and 0 otherwise.
		Host.RunFrames(2);
		answers += calls;
		return paid;
	}

	[Fact]
	public void UnpaidPurchaseAndRestoreGrantNothing()
	{
		Start(true);
		Wallet.Gain("coin", 10, null);
		int answers = 0;
		// Two unpaid buys still give two answers but grant nothing.
		Assert.Equal(0, Buy("35coins", ref answers) + Buy("adsfree", ref answers));
		string[] restored = { "adsfree" };
		UncleBill.RestoreAllPurchases(skus => restored = skus);
		Host.RunFrames(2);
		Assert.Equal((2, 10, false), (answers, Wallet.GetItemCount("coin"), UncleBill.IsRich));
		// The restore callback receives null, replacing the preset array.
		Assert.Null(restored);
	}

	[Fact]
	public void PaidPurchaseGrantsTheShopItemsRewardsOnce()
	{
		Start(true);
		AmazonIapV2Impl.Instance = new PaidStore();
		int answers = 0;
		Assert.Equal(2, Buy("35coins", ref answers) + Buy("honeyspack", ref answers));
		// 35coins adds 35 coins and honeyspack adds 3 brushes and 3 sticks, but only adsfree makes
		// IsRich true.
		Assert.Equal((2, 35, 3, 3), (answers, Wallet.GetItemCount("coin"), Wallet.GetItemCount("honey_brush"), Wallet.GetItemCount("honey_stick")));
		Assert.False(UncleBill.IsRich);
		Buy("adsfree", ref answers);
		Assert.True(UncleBill.IsRich);
	}

	[Fact]
	public void RewardedVideosThreeADayAndANewDayStartsAgain()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under the invariant culture, the "/" in the date format is written and parsed as a
		// literal slash, so the stored reward date round-trips.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		try
		{
			Start(true);
			int rewards = 0;
			for (int i = 0; i < 3; ++i)
			{
				Assert.True(RewardAd.IsAdInterstitialReward("LevelReadyPopup"));
				RewardAd.ShowVideoAds("LevelReadyPopup", ok => rewards += ok ? 1 : 0);
			}
			Assert.Equal(3, rewards);
			// After three rewarded videos the fourth is refused for that popup.
			Assert.False(RewardAd.IsAdInterstitialReward("LevelReadyPopup"));

			// A stored date of yesterday reopens the videos and resets the count to 0.
			PlayerPrefs.SetString("ADREWARD_TIME_L2", DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd"));
			Assert.True(RewardAd.IsAdInterstitialReward("LevelReadyPopup"));
			Assert.Equal(0, PlayerPrefs.GetInt("ADREWARD_COUNT_L2"));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void CloudSaveMovesProgressToAnotherSaveFolderAndAnEmptyCloudLoadsNothing()
	{
		string from = PopupTests.Save(3, ("Wallet", "{\"coin\":50}")), to = TestGame.NewSave();
		Session s = TestGame.Map(to);
		string prefs = s.Run("prefs");
		Assert.Contains("cloud load: false", s.Run("cloud load"));
		// An empty cloud load returns false and leaves every pref unchanged.
		Assert.Equal(prefs, s.Run("prefs"));

		Assert.Contains("cloud save: true", TestGame.Map(from).Run("cloud save"));
		// Copying the saved cloud file into the other folder stands in for a second device.
		File.Copy(Path.Combine(from, "Playtomic.json"), Path.Combine(to, "Playtomic.json"));
		s = TestGame.Map(to);
		s.Run("cloud load");
		// The load is completed only after its dialog is confirmed with gui ok.
		Assert.Contains("cloud load: true", s.Run("gui ok"));
		s.Run("frames 60");
		Assert.Contains("text \"50\"", s.Run("show coinCount"));
		Assert.Contains("obj_levelball_clear", s.Run("show Level3"));
		Assert.Contains("obj_levelball_stay", s.Run("show Level4"));
	}

	[Fact]
	public void QuestAchievedThenRewardedGainsItsItemOnce()
	{
		Start(true);
		HammerQuest quest = new GameObject("quest").AddComponent<HammerQuest>();
		quest.gameObject.SetActive(false);
		quest.gameObject.SetActive(true);
		quest.State = STATE.ACHIEVED;
		// Setting REWARDED twice still leaves 2 hammers, so the reward is given once.
		quest.State = STATE.REWARDED;
		quest.State = STATE.REWARDED;
		Host.RunFrames(1);
		Assert.Equal((2, 2), (Wallet.GetItemCount("hammer"), PlayerPrefs.GetInt("BM_QUEST_HAMMER")));
	}

	[Fact]
	public void GameServicePopupSignsInAndReportsTheSavesStarsAndOpenedThemes()
	{
		Session s = TestGame.Map(PopupTests.Save(7));
		s.Run("send WorldOverlay OnClickGameService");
		// Seven won levels report 21 stars.
		Assert.Contains("ShowLeaderboardUI: leaderboard.stars 21", s.Run("tap leaderboardBtn"));
		string shown = s.Run("tap achievementBtn");
		// Only the reached achievements are reported, and ticktockpark is absent.
		Assert.Contains("achievement.20stars 100%, com.privelio.ap.lollipop2match3.achievement.cagetown 100%", shown);
		Assert.DoesNotContain("ticktockpark", shown);
		s.Run("tap signoutBtn");
		Assert.Equal((false, true), (Context.SocialPlatformBase.Authenticated, s.Run("show GameServicePopup").Contains("signinBtn")));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ConsentScreenAcceptedSetsGDPRAgreed()
	{
		Start(true);
		BMConsent.ShowOptOutAdsSetting();
		TOSWorld screen = UnityEngine.Object.FindObjectOfType<TOSWorld>();
		Assert.False(Platform.IsGDPRAgreed);
		screen.SendMessage("OnClickAcceptButton");
		Host.RunFrames(1);
		Assert.True(Platform.IsGDPRAgreed);
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// shows the screen closed itself.
		Assert.True(screen == null);
		Assert.Empty(Host.Errors);
	}
}
