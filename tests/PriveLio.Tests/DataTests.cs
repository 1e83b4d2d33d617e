/*
 * The level data: its binary form (DataBuilder), the shipped data and how Initialize links it up,
 * a saved record across a restart, and a level through the JsonFx stand-in.
 */
using System.IO;
using Data;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class DataTests
{
	public class Info
	{
		public enum SHAPE { SQUARE, ROUND }
		public SHAPE Shape { get; set; }
		public int Index;
		public int[] Cells;
	}

	[Fact]
	public void DataBuilderRoundTripsARoot()
	{
		var level = new Level { key = "L", panels = new[] { 0, 5, 0 }, startPieces = new[] { true, false }, panelInfos = new[] { "{\"Index\":1}", "" },
			scoreToReach = new[] { 1, 2, 3 }, allowedMoves = 20, isBossGame = true, givenTime = 1.5f,
			blockerInfos = new[] { new ImpressionInfo { enable = true, maxCount = 3 }, new ImpressionInfo() } };
		var root = new Root { gameData = new GameData { key = "G" }, themes = new[] { new Theme { key = "T", id = "t", name = "n",
			levels = new[] { level, new Level { key = "M" } }, episodes = new[] { new Episode { key = "E", Index = 1, count = "2", rewardCoin = 5 } } } } };
		var model = new DataBuilder();
		var stream = new MemoryStream();
		model.Serialize(stream, root);
		stream.Position = 0;
		var back = (Root)model.Deserialize(stream, null, typeof(Root));
		Assert.Equal(JsonWriter.Serialize(root), JsonWriter.Serialize(back));
	}

	[Fact]
	public void JsonFxRoundTripsALevelWithInfoObjects()
	{
		string info = JsonWriter.Serialize(new Info { Shape = Info.SHAPE.ROUND, Index = 2, Cells = new[] { 1, 2 } });
		Assert.Contains("\"Shape\":\"ROUND\"", info);
		var level = new Level { key = "L", Index = 3, allowedMoves = 20, panelInfos = new[] { info, "" }, hardProbability = new[] { 20, 20, 20, 20, 20, 0 } };
		string json = JsonWriter.Serialize(level);
		foreach (string runtime in new[] { "record", "GlobalIndex", "ViewIndex", "Opened", "StraightFailCount", "CakeCount" })
			Assert.DoesNotContain("\"" + runtime + "\"", json);
		var back = JsonReader.Deserialize<Level>(json);
		Assert.Equal(json, JsonWriter.Serialize(back));
		var backInfo = JsonReader.Deserialize<Info>(back.panelInfos[0]);
		Assert.Equal(Info.SHAPE.ROUND, backInfo.Shape);
		Assert.Equal(new[] { 1, 2 }, backInfo.Cells);
	}

	// A fresh start of the player with no saved progress, then the data as Director loads it.
	static Root Start(bool clearSaves)
	{
		Host.Reset(typeof(Root).Assembly);
		if (clearSaves)
			PlayerPrefs.DeleteAll();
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
		Assert.Equal(new[] { 2, 2 }, System.Array.ConvertAll(theme.episodes, e => e.levels.Count));
		Level last = theme.episodes[1].levels[1];
		Assert.Same(theme.levels[3], last);
		Assert.Same(theme.episodes[1], root.GetEpisode(theme, last));
		Assert.Equal(4, last.GlobalIndex);
		Assert.Equal(3, last.Index);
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

		root = Start(false);
		Assert.NotSame(first, root.themes[0].levels[0]);
		Assert.Equal(3, root.themes[0].levels[0].record.Grade);
		Assert.True(root.themes[0].levels[1].Opened);
		Assert.Equal(3, root.TotalStarCount);
		Assert.Equal(7, root.gameData.record.BestCombo);
	}
}
