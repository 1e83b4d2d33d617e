/*
 * The shipped levels: every one starts on the play scene, shows its goal and settles into its
 * first stable board without an error; and one opened from the world map in the Player, where
 * its tutorial's swipe, a match beside a doughnut, moves the goal counter.
 */
using System.Linq;
using Data;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using static TestGame;

public class LevelTests
{
	// The goal counters the mission HUD shows.
	static string[] Counters(GameManager gm)
	{
		return gm.playOverlayHandler.mission.multiTargets.Where(t => t.activeInHierarchy)
			.Select(t => t.transform.Find("Count").GetComponent<TMPro.TextMeshPro>().text).ToArray();
	}

	[Fact]
	public void EveryShippedLevelShowsItsGoalAndSettles()
	{
		int count = Fresh().themes.Sum(t => t.levels.Length);
		Assert.Equal(48, count);
		for (int n = 1; n <= count; n++)
		{
			Level level = Fresh().themes.SelectMany(t => t.levels).Single(l => l.GlobalIndex == n);
			GameManager gm = Start(level);
			Assert.True(RunUntil(() => AllFilledAndStable(gm) && gm.IsFinishDropAndMatch && (gm.Pump == gm.idlePump || gm.State != JMF_GAMESTATE.PLAY), 12), "level " + n + " stalls");
			Assert.True(Host.Errors.Count == 0, "level " + n + ": " + string.Join("\n", Host.Errors));
			Assert.True(level.isBossGame ? gm.playOverlayHandler.bossMission.gameObject.activeSelf : Counters(gm).Length > 0, "level " + n + " shows no goal");
		}
	}

	[Fact]
	public void ALevelOpenedFromTheMapMovesItsGoalCounterWithAMatchingSwipe()
	{
		Player.Session s = Map(NewSave("{\"Level16\": \"{\\\"Cleared\\\":true}\"}"));
		s.Run("tap Level17");
		s.Run("send LevelReadyPopup OnClickPlay");
		s.Run("wait 3");
		GameManager gm = JMFUtils.GM;
		Assert.Equal(17, gm.CurrentLevel.GlobalIndex);
		Assert.Equal(new[] { "2" }, Counters(gm));
		Assert.Contains("Match candies next to the Doughnut", s.Run("show msg"));
		s.Run("drag 0 5.88 0 4.41"); // the tutorial's swipe: (4,8) down, reds along row 7 beside the doughnut at (5,7)
		s.Run("wait 3");
		Assert.Equal(new[] { "1" }, Counters(gm));
		Assert.Equal(1, gm.BlockerCounts[0]);
		Assert.Empty(Host.Errors);
	}
}
