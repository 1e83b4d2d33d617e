/*
 * The world map and the play scene as the Player drives them from the start: a level ball opens
 * its ready popup, Play starts the level, the shipped level 1 is won with its four swipes (SoSweet,
 * Clear, coins, the next level opened for good) or lost (Continue, Fail), five more moves for 30
 * coins, the pause popup's restart, an item used from the wallet on a tapped cell or candy; then the
 * clear's coin rule.
 */
using System;
using System.IO;
using Data;
using Player;
using PriveLio;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

public class ScreensTests
{
	// The shipped level 1 (four moves, ten reds): four swipes that each match three reds; after the
	// first three, Yellows matches three yellows instead of the last red ones, and the level is lost.
	static readonly string[] Swipes = { "drag 4.41 4.41 5.88 4.41", "drag 4.41 -1.47 5.88 -1.47", "drag -2.94 -4.41 -2.94 -5.88", "drag 2.94 -4.41 2.94 -5.88" };
	const string Yellows = "drag -2.94 0 -2.94 -1.47";

	// From the map into level 1, its ribbon closed and the board playing.
	static Session Playing(string dir)
	{
		Session s = Map(dir);
		s.Run("tap Level1");
		s.Run("send LevelReadyPopup OnClickPlay");
		s.Run("wait 2.5");
		return s;
	}

	static void Play(Session s, params string[] swipes)
	{
		foreach (string swipe in swipes)
		{
			s.Run(swipe);
			s.Run("wait 2");
		}
	}

	static string Top() { return Scene.CurrentPopup() != null ? Scene.CurrentPopup().name : null; }

	[Fact]
	public void TheMapShowsLockedAndOpenLevelsAndAnOpenOneOpensItsReadyPopup()
	{
		Session s = Map(NewSave());
		string map = s.Run("show MainScene");
		Assert.Contains("Level1 (2.35, 5.95, -5)\n      background (2.35, 5.95, -5): sprite obj_levelball_stay", map.Replace("\r", ""));
		Assert.Contains("Level2 (-0.52, 5.84, -5)\n      background (-0.52, 5.84, -5): sprite obj_levelball_lock", map.Replace("\r", ""));
		s.Run("tap Level2");
		Assert.Null(Top());
		s.Run("tap Level1");
		Assert.Contains("title (0, 5.2, -2): text \"Level 1\"", s.Run("show LevelReadyPopup"));
		s.Run("send LevelReadyPopup OnClickPlay");
		s.Run("wait 2.5");
		Assert.Equal(JMF_GAMESTATE.PLAY, JMFUtils.GM.State);
		Assert.Same(Root.Data.themes[0].levels[0], JMFUtils.GM.CurrentLevel);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AWinShowsSoSweetThenClearPaysAndOpensTheNextLevelForGood()
	{
		string dir = NewSave();
		Session s = Playing(dir);
		Play(s, Swipes);
		s.Run("wait 5");
		Assert.Equal("SoSweetPopup", Top());
		s.Run("send SoSweetPopup OnClickSkip");
		s.Run("wait 3");
		Assert.Equal("ClearPopup", Top());
		int grade = Root.Data.themes[0].levels[0].record.Grade;
		Assert.Equal(new[] { 0, 1, 1 + 2, 1 + 2 + 3 }[grade], Wallet.GetItemCount("coin"));
		s.Run("send ClearPopup OnClickNext");
		s.Run("wait 1");
		Assert.Contains("sprite obj_levelball_stay", s.Run("show Level2"));
		s.Run("send HavingFunPopup OnClickYes");
		s.Run("frames 2");
		Assert.Contains("text \"Level 2\"", s.Run("show LevelReadyPopup"));
		Assert.Empty(Host.Errors);

		s = Map(dir);
		Assert.Contains("sprite obj_levelball_clear", s.Run("show Level1"));
		Assert.Contains("sprite obj_levelball_stay", s.Run("show Level2"));
		Assert.True(Root.Data.themes[0].levels[0].record.Cleared);
		Assert.Equal(grade, Root.Data.themes[0].levels[0].record.Grade);
	}

	[Fact]
	public void ALossOffersContinueWhereTooFewCoinsOpenTheStoreThenFails()
	{
		Session s = Playing(NewSave());
		Play(s, Swipes[0], Swipes[1], Swipes[2], Yellows);
		s.Run("wait 1");
		Assert.Contains("title (0, 0, 0): text \"Out Of Moves!\"", s.Run("show ContinuePopup"));
		s.Run("send ContinuePopup OnClickContinue");
		s.Run("frames 2");
		Assert.Equal("StorePopup", Top());
		s.Run("send StorePopup OnClickClose");
		s.Run("send ContinuePopup OnClickQuit");
		s.Run("frames 3");
		Assert.Contains("text \"Level 1\"", s.Run("show FailPopup"));
		Assert.Equal(1, Root.Data.themes[0].levels[0].record.StraightFailCount);
		s.Run("send FailPopup OnClickLevel");
		s.Run("wait 1");
		Assert.Null(Top());
		Assert.Contains("sprite obj_levelball_stay", s.Run("show Level1"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ContinueBuysFiveMoreMovesForThirtyCoins()
	{
		Session s = Playing(NewSave("{\"Wallet\": \"{\\\"coin\\\":30}\"}"));
		Play(s, Swipes[0], Swipes[1], Swipes[2], Yellows);
		s.Run("wait 1");
		s.Run("send ContinuePopup OnClickContinue");
		s.Run("wait 1.5");
		GameManager gm = JMFUtils.GM;
		Assert.Equal((JMF_GAMESTATE.PLAY, 5, 1, 0), (gm.State, gm.AllowedMoves - gm.Moves, gm.CountinueCount, Wallet.GetItemCount("coin")));
		Assert.Contains("count (0, 0, 0): text \"5\"", s.Run("show moveRoot"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PauseRestartStartsTheLevelAgain()
	{
		Session s = Playing(NewSave());
		s.Run(Swipes[0]);
		s.Run("wait 2");
		Assert.Equal(1, JMFUtils.GM.Moves);
		s.Run("key Escape");
		Assert.Equal(("PausePopup", JMF_GAMESTATE.PAUSE), (Top(), JMFUtils.GM.State));
		s.Run("send PausePopup OnClickRestart");
		s.Run("wait 3");
		Assert.Equal((0, JMF_GAMESTATE.PLAY), (JMFUtils.GM.Moves, JMFUtils.GM.State));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AHoneyBrushIsUsedOnceOnATappedCellThenTheBuyPopupOffersMore()
	{
		Session s = Playing(NewSave("{\"GameData\": \"{\\\"HoneyBrushUnlocked\\\":true}\", \"Wallet\": \"{\\\"honey_brush\\\":1}\"}"));
		s.Run("tap item_spreader_brush");
		Assert.Contains("text \"Honey Brush\"", s.Run("show itemText"));
		s.Run("mouse down 0.7 0");
		Assert.Contains("UseItem : HoneyBrush, Theme1_1", s.Run("mouse up 0.7 0"));
		s.Run("wait 2");
		Assert.Equal(0, Wallet.GetItemCount("honey_brush"));
		s.Run("tap item_spreader_brush");
		Assert.Equal(("BuyPopup", JMF_GAMESTATE.PAUSE), (Top(), JMFUtils.GM.State));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AHoneyStickIsUsedOnATappedCandy()
	{
		Session s = Playing(NewSave("{\"GameData\": \"{\\\"HoneyStickUnlocked\\\":true}\", \"Wallet\": \"{\\\"honey_stick\\\":1}\"}"));
		s.Run("tap item_spreader_stick");
		s.Run("mouse down 0 0"); // the centre of the middle candy, (4,4)
		Assert.Contains("UseItem : HoneyStick, Theme1_1", s.Run("mouse up 0 0"));
		Assert.Equal(0, Wallet.GetItemCount("honey_stick"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AClearPaysOnlyForTheStarsNewlyEarned()
	{
		SceneTable.Fill();
		Host.Reset(typeof(GameManager).Assembly);
		PlayerPrefs.DeleteAll();
		DataContainer<Root>.SetPostfix("A");
		Root.Data.Initialize();
		SceneManager.LoadScene("PlayScene");
		Host.Step();
		Scene.ShowPopup("ClearPopup", new ClearInfo { level = Root.Data.themes[0].levels[0], prevGrade = 1, currGrade = 3, score = 5000, levelNumber = 1 });
		Host.RunSeconds(4);
		Assert.Equal(2 + 3, Wallet.GetItemCount("coin"));
	}
}
