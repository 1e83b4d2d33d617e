/*
 * The level editor and the level data tools: the editor scene opened from the Player on a shipped
 * level, painted through the cells' own mouse input and saved as JSON that plays as painted; each
 * tool painted and read back through a save and a load; the conveyor drag and the right button's
 * removal; the flip between level arrays (top row first) and cells (bottom row first); the batch
 * tools over split level files.
 */
using System;
using System.IO;
using System.Linq;
using Data;
using JsonFx.Json;
using Player;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using static TestGame;

public class EditorTests
{
	// A fresh start in a temporary working folder (the tools' paths are relative to it).
	static string Folder()
	{
		// NewSave supplies the fresh folder; becoming the working directory makes the tools'
		// relative Assets paths land inside it.
		string dir = NewSave();
		Directory.SetCurrentDirectory(dir);
		return dir;
	}

	static LevelEditorSceneHandler Open(Level level)
	{
		SceneTable.Fill();
		Host.Reset(typeof(LevelEditorSceneHandler).Assembly);
		Scene.ChangeUnityScene("LevelEditorScene", "LevelEditor", level, null);
		// Three frames let the editor scene start before the handler's Instance is read.
		Host.RunFrames(3);
		return LevelEditorSceneHandler.Instance;
	}

	static LEItem Tool(string name, Action<LEItem> inspector)
	{
		LEItem tool = GameObject.Find(name).GetComponent<LEItem>();
		// The inspector sets the tool's fields before the click, so the click picks up those
		// settings.
		inspector(tool);
		tool.SendMessage("OnClick");
		return tool;
	}

	// The mouse pressed on the first cell, moved over the others, let go on the last.
	static void Paint(params int[] cells)
	{
		Host.MouseDown(LEHelper.Cells[cells[0]].transform.position);
		// A Step after each mouse event lets each press, move and release be handled in its own
		// frame.
		Host.Step();
		foreach (int k in cells.Skip(1))
		{
			Host.MouseMove(LEHelper.Cells[k].transform.position);
			Host.Step();
		}
		Host.MouseUp(LEHelper.Cells[cells.Last()].transform.position);
		Host.Step();
	}

	static ConveyorControl.Info Belt(Level level, int x, int y)
	{
		// Cells count from the bottom row and level arrays from the top, so (x, y) maps to x + 9 *
		// (8 - y); for example (2,2) is 2 + 54 = 56.
		return JsonReader.Deserialize<ConveyorControl.Info>(level.conveyorInfos[x + 9 * (8 - y)]);
	}

	[Fact]
	public void PlayerOpensTheEditorOnAShippedLevelPaintsSavesAndTheLevelPlaysAsPainted()
	{
		string dir = Folder();
		var s = new Session(dir);
		s.Start();
		s.Run("frames 60");
		s.Run("send EditorMenu OpenLevelEditor 1");
		s.Run("wait 1");
		// Cell 56 is (2,6), since 56 = 2 + 9 * 6, and its centre lies at (-133.2, 133.2) with
		// cells 66.6 apart around (4,4).
		Assert.Contains("  pieceImg (-133.2, 133.2, 0): image pieces0/variantImages", s.Run("show Cell56"));
		s.Run("mouse down 0 0");
		s.Run("mouse up 0 0");
		s.Run("send pieces14 OnClick");
		s.Run("mouse down -133.2 133.2");
		// The wheel is turned with LeftAlt held while the cell is pressed; the saved level later
		// holds a fallBackTime of 1 at that cell.
		s.Run("wheel -1 LeftAlt");
		Assert.Contains("pieceImg (-133.2, 133.2, 0): image pieces14/icon", s.Run("show Cell56"));
		s.Run("send panels58 OnClick");
		// The drag runs along row 2 from (4,2) through (5,2) to (6,2), which is the conveyor the
		// played level follows from gm[4,2] to gm[6,2].
		s.Run("mouse down 0 -133.2");
		s.Run("mouse move 66.6 -133.2");
		s.Run("mouse move 133.2 -133.2");
		s.Run("mouse up 133.2 -133.2");
		// Level 1 was opened, so the save writes split file 1.
		Assert.Contains("Saved Assets/Data/text/A/split/1.txt", s.Run("send LevelEditor Save"));
		Assert.Empty(Host.Errors);

		Level saved = JsonReader.Deserialize<Level>(File.ReadAllText(Path.Combine(dir, "Assets/Data/text/A/split/1.txt")));
		// Cell (2,6) flips to array index 2 + 9 * 2 = 20.
		Assert.Equal((14, 1), (saved.pieces[20], saved.fallBackTime[20]));
		// Only the saved conveyor infos are copied into the played level, so the check is on the
		// belt alone.
		GameManager gm = Play(lv => lv.conveyorInfos = saved.conveyorInfos);
		Assert.Same(gm[6, 2], ConveyorControl.GetNext(ConveyorControl.GetNext(gm[4, 2])));
		Assert.Equal(ConveyorControl.TYPE.END, ConveyorControl.GetType(gm[6, 2]));
	}

	/// <summary>
	/// Each row gives a tool name, the inspector settings, a cell k and a check; the check receives
	/// the flipped array index a, so cell 30 at (3,3) becomes a = 3 + 45 = 48. Row a - 9 is the
	/// array row above, which is the cell above on screen. The puzzle and boss-blocker rows store
	/// the cell index k itself.
	/// </summary>
	public static TheoryData<string, Action<LEItem>, int, Func<Level, int, int, bool>> Tools = new TheoryData<string, Action<LEItem>, int, Func<Level, int, int, bool>>
	{
		{ "pieces14", t => { }, 30, (lv, a, k) => lv.pieces[a] == 14 },
		{ "panels55", t => t.Color = 3, 30, (lv, a, k) => lv.panels[a] == 55 && lv.colors[a] == 3 },
		{ "panels2", t => { }, 30, (lv, a, k) => lv.panels[a] == 2 },
		{ "panels33", t => { }, 30, (lv, a, k) => lv.panels[a - 9] == 33 && lv.panelInfos[a - 9] == "{\"Index\":2}" },
		{ "shade", t => t.Shaded = 2, 30, (lv, a, k) => lv.backlayers[a] == 2 },
		{ "portal0", t => { }, 30, (lv, a, k) => lv.portalTypes[a] == 1 },
		{ "dropDirectionRoot", t => t.DropDirection = 2, 30, (lv, a, k) => lv.dropDirections[a] == 2 },
		{ "Puzzle2x2", t => { }, 30, (lv, a, k) => PuzzleControl.ConvertToPuzzleInfo(lv.puzzleInfos.Single()).CellIndex == k },
		{ "bossBlockerRoot0", t => { }, 30, (lv, a, k) => lv.startBlockers.Single() == k },
	};

	// Painted, saved, loaded again and saved again, the cell holds what the tool gave.
	[Theory, MemberData(nameof(Tools))]
	public void EachToolPaintsACellThatSavesAndLoadsBack(string name, Action<LEItem> inspector, int k, Func<Level, int, int, bool> holds)
	{
		var level = new Level();
		LevelEditorSceneHandler editor = Open(level);
		Tool(name, inspector);
		Paint(k);
		int a = CustomSerialize.ConvertFlipYIndex(k);
		editor.DoDataExchange();
		Assert.True(holds(level, a, k));
		// OnEnterScene reloads the cells from the written level, and a second exchange writes them
		// back, so the check covers a load as well as a save.
		editor.OnEnterScene(level);
		editor.DoDataExchange();
		Assert.True(holds(level, a, k));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AConveyorDraggedOverThreeCellsRunsFromStartThroughMiddleToEnd()
	{
		var level = new Level();
		LevelEditorSceneHandler editor = Open(level);
		Tool("panels58", t => { });
		// Cells 20, 21 and 30 are (2,2), (3,2) and (3,3): a step right, then a step up, which sets
		// the In and Out directions checked below.
		Paint(20, 21, 30);
		editor.DoDataExchange();
		ConveyorControl.Info start = Belt(level, 2, 2), middle = Belt(level, 3, 2), end = Belt(level, 3, 3);
		Assert.Equal(new[] { ConveyorControl.TYPE.START, ConveyorControl.TYPE.MIDDLE, ConveyorControl.TYPE.END }, new[] { start.Type, middle.Type, end.Type });
		Assert.Equal((ConveyorControl.DIRECTION.LEFT, ConveyorControl.DIRECTION.RIGHT), (start.In, start.Out));
		Assert.Equal((ConveyorControl.DIRECTION.LEFT, ConveyorControl.DIRECTION.UP), (middle.In, middle.Out));
		Assert.Equal((ConveyorControl.DIRECTION.DOWN, ConveyorControl.DIRECTION.UP), (end.In, end.Out));
		// The belt's cell list is empty once the drag has been turned into conveyor infos.
		Assert.Empty(LEHelper.conveyorList);

		// The right button over a cell takes away what the tool in hand paints.
		Host.MouseMove(LEHelper.Cells[21].transform.position);
		Host.KeyPress(KeyCode.Mouse1);
		Host.Step();
		editor.DoDataExchange();
		// The middle cell (3,2) sits at array index 3 + 9 * 6 = 57; clearing it leaves the end
		// cell still typed END.
		Assert.Equal("", level.conveyorInfos[3 + 9 * 6]);
		Assert.Equal(ConveyorControl.TYPE.END, Belt(level, 3, 3).Type);
	}

	[Fact]
	public void LevelArraysRunTopRowFirstAndCellsBottomRowFirstAndAGlassPanelKeepsItsPieces()
	{
		// Cell 10 is (1,1), which flips to 1 + 9 * 7 = 64.
		Assert.Equal(64, CustomSerialize.ConvertFlipYIndex(10));
		var level = new Level { pieces = new int[81], panels = new int[81], panelInfos = new string[81] };
		level.pieces[1] = 14;
		level.panels[1] = 32;
		level.panelInfos[1] = "{\"PieceInfo\":[20,6]}";
		LevelEditorSceneHandler editor = Open(level);
		// Cell 73 is (1,8), the top row, which is array index 1.
		LECell topLeftButOne = LEHelper.Cells[73];
		Assert.Equal((1, 8, 14), (topLeftButOne.X, topLeftButOne.Y, topLeftButOne.pieceIndex));
		Assert.True(topLeftButOne.transform.position.y > LEHelper.Cells[1].transform.position.y);
		// The array is cleared after the load, so getting 14 back proves the cell itself writes
		// its piece out.
		level.pieces[1] = 0;
		editor.DoDataExchange();
		Assert.Equal(14, level.pieces[1]);
		// Panel 32's info string passes through the editor unchanged alongside the piece.
		Assert.Equal("{\"PieceInfo\":[20,6]}", level.panelInfos[1]);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BatchToolsConvertorRewritesOnlyRemappedLevelsDataMigrationRenumbersCustomSerializeWrites()
	{
		string dir = Folder();
		Directory.CreateDirectory("Assets/Data/text/A/split");
		Directory.CreateDirectory("Assets/Data/text/B/split");
		Directory.CreateDirectory("Assets/Data/text/Convert/A/split");
		File.WriteAllText("Assets/Data/text/A/split/1.txt", "{\"key\":\"a\\nb\",\"blockSpreaderGeneratePiece\":7}");
		File.WriteAllText("Assets/Data/text/A/split/2.txt", "{\"blockSpreaderGeneratePiece\":5}");
		LevelEditorSceneHandler editor = Open(null);
		// The finder's file count is set to match the two files written.
		UnityEngine.Object.FindObjectOfType<LevelDataFinder>().FileCnt = 2;
		Host.PressGui("Chg Lavacake_indexchg_Level Data");
		Host.Step();
		// The newline is dropped from the key, and file 1's blockSpreaderGeneratePiece of 7 is
		// rewritten to 14; file 2, holding 5, gets no converted copy.
		Assert.Equal("{\"key\":\"ab\",", File.ReadAllText("Assets/Data/text/Convert/A/split/1.txt").Substring(0, 12));
		Assert.Equal(14, JsonReader.Deserialize<Level>(File.ReadAllText("Assets/Data/text/Convert/A/split/1.txt")).blockSpreaderGeneratePiece);
		Assert.False(File.Exists("Assets/Data/text/Convert/A/split/2.txt"));
		var level = new Level { key = "a\tb" };
		CustomSerialize serializer = UnityEngine.Object.FindObjectOfType<CustomSerialize>();
		Assert.StartsWith("{\"key\":\"ab\",", serializer.FixDataCustomSerialize(level));
		Assert.Same(level, serializer.Integration_DataUpLoad(level));

		// Sixteen numbered level files go in and the migration writes fifteen into B, renumbered,
		// with 16 becoming 17.
		foreach (int a in new[] { 16, 31, 61, 76, 91, 106, 136, 156, 216, 236, 256, 296, 336, 376, 416, 456 })
			File.WriteAllText("Assets/Data/text/A/split/" + a + ".txt", "{\"key\":\"L" + a + "\"}");
		editor.SendMessage("DataMigration");
		Assert.Equal("L16", JsonReader.Deserialize<Level>(File.ReadAllText("Assets/Data/text/B/split/17.txt")).key);
		Assert.True(File.Exists("Assets/Data/text/B/split/439.txt"));
		Assert.Equal(15, Directory.GetFiles("Assets/Data/text/B/split").Length);
		Assert.Empty(Host.Errors);
	}
}
