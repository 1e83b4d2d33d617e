/*
 * The level data: its binary form (DataBuilder), the shipped data and how Initialize links it up,
 * and a saved record across a restart.
 */
using System.IO;
using Data;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

/// <summary>
/// Each test starts the data over from a reset host, so records and static data from one test do
/// not carry into the next.
/// </summary>
public class DataTests
{
	[Fact]
	public void DataBuilderRoundTripsARoot()
	{
		// The level mixes int, bool, string, float and nested object arrays, and includes a
		// default ImpressionInfo, so the round trip exercises each of these field kinds.
		var level = new Level { key = "L", panels = new[] { 0, 5, 0 }, startPieces = new[] { true, false }, panelInfos = new[] { "{\"Index\":1}", "" },
			scoreToReach = new[] { 1, 2, 3 }, allowedMoves = 20, isBossGame = true, givenTime = 1.5f,
			blockerInfos = new[] { new ImpressionInfo { enable = true, maxCount = 3 }, new ImpressionInfo() } };
		var root = new Root { gameData = new GameData { key = "G" }, themes = new[] { new Theme { key = "T", id = "t", name = "n",
			levels = new[] { level, new Level { key = "M" } }, episodes = new[] { new Episode { key = "E", Index = 1, count = "2", rewardCoin = 5 } } } } };
		var model = new DataBuilder();
		var stream = new MemoryStream();
		model.Serialize(stream, root);
		// Serialize leaves the stream at its end, so it is rewound before being read back.
		stream.Position = 0;
		var back = (Root)model.Deserialize(stream, null, typeof(Root));
		// The two roots are compared through their JSON text, because they are separate objects
		// and would never be the same reference.
		Assert.Equal(JsonWriter.Serialize(root), JsonWriter.Serialize(back));
	}

	// A fresh start of the player with no saved progress, then the data as Director loads it.
	static Root Start(bool clearSaves)
	{
		Host.Reset(typeof(Root).Assembly);
		if (clearSaves)
			PlayerPrefs.DeleteAll();
		// The postfix is set before Data is first read, so the load picks up the "A" data set.
		DataContainer<Root>.SetPostfix("A");
		Root root = DataContainer<Root>.Data;
		root.Initialize();
		return root;
	}

	[Fact]
	public void ShippedDataLoadsAndInitializeLinksItUp()
	{
		Root root = Start(true);
		Assert.Same(root, DataContainer.Data);
		Assert.Same(root, Root.Data);
		Theme theme = root.themes[0];
		Assert.Same(theme, root.currentTheme);
		Assert.True(theme.record.IsOpened);
		// Two episodes of two levels each, so the second level of the second episode is theme
		// level 3, counted from zero; its GlobalIndex of 4 is one higher than its Index of 3.
		Assert.Equal(new[] { 2, 2 }, System.Array.ConvertAll(theme.episodes, e => e.levels.Count));
		Level last = theme.episodes[1].levels[1];
		Assert.Same(theme.levels[3], last);
		Assert.Same(theme.episodes[1], root.GetEpisode(theme, last));
		Assert.Equal(4, last.GlobalIndex);
		Assert.Equal(3, last.Index);
		// On a fresh save only the first level is open.
		Assert.True(theme.levels[0].Opened);
		Assert.False(theme.levels[1].Opened);
	}

	[Fact]
	public void ARecordSavedIsReadBackAfterARestart()
	{
		Root root = Start(true);
		Level first = root.themes[0].levels[0];
		first.record.Cleared = true;
		first.record.Grade = 3;
		first.SaveContext();
		root.gameData.record.BestCombo = 7;
		root.gameData.SaveContext();

		// PlayerPrefs are kept this time, so the new Root is a fresh object that has to read its
		// record back from the saves.
		root = Start(false);
		Assert.NotSame(first, root.themes[0].levels[0]);
		Assert.Equal(3, root.themes[0].levels[0].record.Grade);
		Assert.True(root.themes[0].levels[1].Opened);
		// One cleared level at grade 3 gives a total of 3 stars, and it opens the next level.
		Assert.Equal(3, root.TotalStarCount);
		Assert.Equal(7, root.gameData.record.BestCombo);
	}
}
