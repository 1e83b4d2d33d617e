/*
 * The tutorial overlay as the Player drives it from the map: on levels 1-7 each phase shows its
 * text, its highlighted swipe makes the piece it teaches and completes it (a phase opens only on a
 * stable board), and the tutorial closes with play going on and the goal moved; skip closes it;
 * level 9's hammer tutorial grants four hammers through its reward popup, unlocks the button and
 * smashes the cell it points at; a once-only tutorial never shows again while level 1's, declared
 * repeating, does; the boss's angry tutorial at level 16.
 */
using System;
using System.IO;
using System.Linq;
using Data;
using Player;
using PriveLio;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using static TestGame;
using Phase = (string text, string move, string made);

public class TutorialTests
{
	const string Mask = "maskPrefab(Clone)";

	// The map started on a save where the level before `level` is cleared; that level played.
	static Session Playing(int level, string dir = null)
	{
		Session s = Map(dir ?? NewSave("{\"Level" + (level - 1) + "\": \"{\\\"Cleared\\\":true}\"}"));
		s.Run("tap Level" + level);
		s.Run("send LevelReadyPopup OnClickPlay");
		s.Run("wait 3");
		return s;
	}

	static int Masks() { return Host.Objects.Count(g => g.name == Mask && g.activeInHierarchy); }

	static bool TutorialOpen() { return GameObject.Find("TutorialOverlay") != null; }

	// Each phase of the tutorials of levels 1-7: its text, the highlighted swipe (null: the next or
	// done button) and the piece it teaches, there when the next phase opens.
	static readonly (int level, Phase[] phases)[] Tutorials =
	{
		(1, new Phase[] { ("Match three candies of the same color!", "drag 4.41 4.41 5.88 4.41", null), ("cover the Marshmallow", "drag 2.94 0 2.94 1.47", null), ("Keep covering the marshmallows.", null, null) }),
		(2, new Phase[] { ("Match 4 of the same candies", "drag 1.47 4.41 1.47 2.94", "VerticalPiece"), ("Well done! Match again", "drag 1.47 4.41 1.47 2.94", null), ("Match the special lollipop more", null, null) }),
		(3, new Phase[] { ("square shape to create a bee", "drag -1.47 1.47 -1.47 0", "TwotwoPiece"), ("Bees will always seek out", "drag 0 -2.94 0 -1.47", null), ("Make another Square match", "drag -2.94 -2.94 -1.47 -2.94", "TwotwoPiece"), ("let's match it", "drag -1.47 -4.41 0 -4.41", null) }),
		(4, new Phase[] { ("make L shape", "drag -2.94 5.88 -2.94 4.41", "BombPiece"), ("Now use it", "drag -2.94 1.47 -2.94 0", null), ("make T shape", "drag 2.94 0 2.94 1.47", null), ("Match once more", "drag 2.94 0 2.94 -1.47", null), ("collect candies with various way", null, null) }),
		(5, new Phase[] { ("Rainbow Lollipop will be appear", "drag 0 0 0 -1.47", "SpecialFive"), ("Match with Blue", "drag 0 -1.47 0 0", null) }),
		(6, new Phase[] { ("Hit Big Marsh", "drag -1.47 -1.47 -1.47 0", "VerticalPiece"), ("with Line Breaker", "drag -1.47 -1.47 -1.47 -2.94", null), ("almost defeated Big Marsh", null, null) }),
		(7, new Phase[] { ("Find Golden Candy!", null, null), ("next to the ground", "drag 1.47 5.88 1.47 4.41", null) }),
	};

	// The goal counters the mission HUD shows, and the boss's health.
	static string Goal()
	{
		GameManager gm = JMFUtils.GM;
		return string.Join(",", gm.playOverlayHandler.mission.multiTargets.Where(t => t.activeInHierarchy)
			.Select(t => t.transform.Find("Count").GetComponent<TMPro.TextMeshPro>().text)) + "/" + gm.BossHealth;
	}

	[Fact]
	public void EachTutorialPhaseOfLevelsOneToSevenCompletesWithItsHighlightedMoveAndPlayGoesOn()
	{
		foreach (var (level, phases) in Tutorials)
		{
			Session s = Playing(level);
			string goal = Goal();
			int moves = 0;
			for (int i = 0; i < phases.Length; i++)
			{
				var (text, move, _) = phases[i];
				Assert.True(RunUntil(() => Masks() > 0 && GameObject.Find("TutorialOverlay").GetComponent<TutorialOverlayHandler>().msg.text.Contains(text), 10), "level " + level + ": " + text);
				Assert.True(JMFUtils.GM.IsAllBoardStable);
				if (i > 0 && phases[i - 1].made != null)
					Assert.Contains(JMFUtils.GM.Boards, b => b.IsFilled && b.PD.GetType().Name == phases[i - 1].made);
				if (move == null)
				{
					s.Run("send TutorialOverlay OnClickAny");
					continue;
				}
				s.Run(move);
				moves++;
				if (level == 1 && i == 1)
				{
					// A match in the pause before the last phase: the phase waits for the board to settle.
					bool settled = false;
					JMFRelay.OnBoardStable += () => settled = true;
					Assert.True(RunUntil(() => settled, 5));
					s.Run("wait 0.3");
					s.Run("drag -2.94 -4.41 -2.94 -5.88"); // (2,1) down: three reds along row 0
					moves++;
				}
			}
			Assert.True(RunUntil(() => !TutorialOpen(), 10), "level " + level + " keeps its tutorial open");
			s.Run("wait 1");
			Assert.Equal((JMF_GAMESTATE.PLAY, moves), (JMFUtils.GM.State, JMFUtils.GM.Moves));
			Assert.NotEqual(goal, Goal());
			Assert.Empty(Host.Errors);
		}
	}

	[Fact]
	public void SkipClosesTheTutorialAndPlayGoesOn()
	{
		Session s = Playing(1);
		s.Run("send TutorialOverlay OnClickSkip");
		s.Run("wait 1");
		Assert.False(TutorialOpen());
		s.Run("drag 4.41 4.41 5.88 4.41");
		s.Run("wait 2");
		Assert.Equal(1, JMFUtils.GM.Moves);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheHammerTutorialGrantsFourUnlocksTheButtonAndSmashesTheCellItPointsAt()
	{
		Session s = Playing(9);
		Assert.Contains("text \"x 4\"", s.Run("show RewardPopup"));
		s.Run("send RewardPopup OnClickOK");
		s.Run("wait 1");
		Assert.Equal(4, Wallet.GetItemCount("hammer"));
		Assert.True(Root.Data.gameData.record.HammerUnlocked);
		Assert.False(GameObject.Find("item_hammer").GetComponent<ItemButton>().isLocked);
		Assert.Contains("after you click the Candy Hammer", s.Run("show msg"));
		s.Run("tap " + Mask); // the highlight passes the tap on to the hammer button
		s.Run("wait 1");
		Assert.Contains("text \"Hammer\"", s.Run("show itemText"));
		Assert.Contains("text \"You can use Candy Hammer to smash it\"", s.Run("show msg"));
		s.Run("mouse down 0.7 0"); // (4,4), the cell it points at, at its edge
		s.Run("mouse up 0.7 0");
		Assert.Equal(3, Wallet.GetItemCount("hammer"));
		s.Run("tap " + Mask);
		s.Run("wait 1");
		Assert.False(TutorialOpen());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AOnceOnlyTutorialNeverShowsAgainWhileLevelOnesShowsOnEveryStart()
	{
		Session s = Playing(9);
		string dir = Environment.GetEnvironmentVariable("PRIVELIO_DATA");
		s.Run("send RewardPopup OnClickOK");
		s.Run("send TutorialOverlay OnClickSkip");
		s.Run("wait 1");
		s.Run("quit");
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_9_C"));

		s = Playing(9, dir);
		Assert.False(TutorialOpen());
		Assert.Null(Scene.CurrentPopup());
		Assert.Equal(4, Wallet.GetItemCount("hammer"));

		Playing(1, dir).Run("quit");
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_1_B"));
		s = Playing(1, dir);
		Assert.Contains("text \"Match three candies of the same color!\"", s.Run("show msg"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheBossTurningAngryOpensItsTutorial()
	{
		Session s = Playing(16);
		Assert.False(TutorialOpen());
		s.Run("drag 0 -2.94 0 -1.47"); // (4,2) up: three yellows under the boss
		s.Run("wait 3");
		Assert.Equal(Boss.STATE.ANGRY_IDLE, Boss.Current.State);
		Assert.Contains("He will be angry!", s.Run("show msg"));
		Assert.Empty(Host.Errors);
	}
}
