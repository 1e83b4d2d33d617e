/*
 * The tutorial overlay as the Player drives it from the map: level 1's tutorial shows its text,
 * swipes complete its phases (a phase opens only on a stable board) and it closes
 * with play going on; skip closes it; level 9's hammer tutorial grants four hammers through its
 * reward popup, unlocks the button and smashes the cell it points at; a once-only tutorial never
 * shows again while level 1's, declared repeating, does; the boss's angry tutorial at level 16.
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

public class TutorialTests
{
	const string Mask = "maskPrefab(Clone)";

	// The map started on a save where the level before `level` is cleared; that level played.
	static Session Playing(int level, string dir = null)
	{
		if (dir == null)
		{
			dir = Path.Combine(Path.GetTempPath(), "privelio-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"Level" + (level - 1) + "\": \"{\\\"Cleared\\\":true}\"}");
		}
		var s = new Session(dir);
		s.Start();
		s.Run("frames 60");
		s.Run("tap Level" + level);
		s.Run("send LevelReadyPopup OnClickPlay");
		s.Run("wait 3");
		return s;
	}

	static int Masks() { return Host.Objects.Count(g => g.name == Mask && g.activeInHierarchy); }

	static bool Open() { return GameObject.Find("TutorialOverlay") != null; }

	[Fact]
	public void LevelOnesTutorialShowsItsTextSwipesCompleteItAndPlayGoesOn()
	{
		Session s = Playing(1);
		Assert.Contains("text \"Match three candies of the same color!\"", s.Run("show msg"));
		Assert.Equal(4, Masks());
		s.Run("drag 4.41 4.41 5.88 4.41"); // its pivot (7,7) swiped: three reds down column 8
		s.Run("wait 2");
		Assert.Contains("cover the Marshmallow", s.Run("show msg"));
		bool settled = false;
		s.Run("drag 2.94 0 2.94 1.47"); // (6,4) up: three greens along row 5
		JMFRelay.OnBoardStable += () => settled = true;
		Assert.True(RunUntil(() => settled, 5));
		// A match in the pause before the last phase: the phase waits for the board to settle.
		s.Run("wait 0.3");
		s.Run("drag -2.94 -4.41 -2.94 -5.88"); // (2,1) down: three reds along row 0
		Assert.True(RunUntil(() => Masks() > 0, 5));
		Assert.True(JMFUtils.GM.IsAllBoardStable);
		Assert.Contains("text \"Keep covering the marshmallows.\"", s.Run("show msg"));
		s.Run("send TutorialOverlay OnClickAny");
		s.Run("wait 1");
		Assert.False(Open());
		Assert.Equal((JMF_GAMESTATE.PLAY, 3), (JMFUtils.GM.State, JMFUtils.GM.Moves));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SkipClosesTheTutorialAndPlayGoesOn()
	{
		Session s = Playing(1);
		s.Run("send TutorialOverlay OnClickSkip");
		s.Run("wait 1");
		Assert.False(Open());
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
		Assert.False(Open());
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
		Assert.False(Open());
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
		Assert.False(Open());
		s.Run("drag 0 -2.94 0 -1.47"); // (4,2) up: three yellows under the boss
		s.Run("wait 3");
		Assert.Equal(Boss.STATE.ANGRY_IDLE, Boss.Current.State);
		Assert.Contains("He will be angry!", s.Run("show msg"));
		Assert.Empty(Host.Errors);
	}
}
