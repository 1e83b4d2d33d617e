/*
 * Stands in for the level editor's Unity scene ("LevelEditorScene") and for the Unity editor's way
 * into it. The scene's root objects carry their scripts: the editor with its tool palettes (each
 * tool's kind and number, and the variant images, puzzle turns and names the editor's code reads),
 * the board with the cell mold, and the batch data tools. EditorMenu (in the main scene) plays
 * the editor scene on a shipped level, as opening that scene in the Unity editor does:
 * `send EditorMenu OpenLevelEditor N`.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;

namespace Player
{
	public static class EditorScene
	{
		public static void Fill()
		{
			var editor = new ObjectSpec("LevelEditor", "LevelEditorSceneHandler")
				.Array("pieces", 37).Array("panels", 59).Array("puzzles", 3).Array("bossBlockerRoot", 2).Array("portal", 2)
				.Link("cellContainer", "Board").Link("panels56", "Panel_Plate_Clockwise").Link("panels57", "Panel_Plate_Counterclockwise")
				.Link("puzzles0", "Puzzle2x1").Link("puzzles1", "Puzzle2x2").Link("puzzles2", "Puzzle2x3");
			// Pieces and panels by GameManager's numbers, with the images the cells take by number:
			// a piece's colours, treasures and blockers, gold, the invisible obstacle, the 2x2 parts,
			// the switch groups, the bosses; the three belts (their images by side) close the panels.
			editor.With(Enumerable.Range(0, 37).Select(i => Tool("pieces" + i, "PIECE", i, i == 0 ? 8 : i == 34 ? 1 : i >= 8 && i <= 12 || i == 15 || i >= 26 && i <= 29 ? 5 : 0)).ToArray());
			editor.With(Enumerable.Range(0, 56).Select(i => Tool("panels" + i, "PANEL", i, i == 2 ? 2 : new[] { 11, 18, 22, 30, 31, 33 }.Contains(i) ? 4 : i >= 40 && i <= 45 ? 6 : 0)).ToArray());
			editor.Children.Find(t => t.Name == "panels31").Set("SwitchPanelGroupIndex", 1);
			editor.With(Tool("Panel_Plate_Clockwise", "CONVEYOR", 56, 4), Tool("Panel_Plate_Counterclockwise", "CONVEYOR", 57, 4), Tool("panels58", "CONVEYOR", 58, 2),
				Tool("shade", "SHADE", 0, 3), Tool("etc", "ETC", 0, 0), Tool("dropDirectionRoot", "DROP_DIRECTION", 0, 4),
				Tool("bossBlockerRoot0", "BOSS_BLOCKER", 0, 0).Set("BossBlocker", 1), Tool("bossBlockerRoot1", "BOSS_BLOCKER", 1, 0).Set("BossBlocker", 2),
				Tool("portal0", "PORTAL", 0, 0).Set("Portal", 1), Tool("portal1", "PORTAL", 1, 0).Set("Portal", 2),
				Puzzle("Puzzle2x1", 2), Puzzle("Puzzle2x2", 4), Puzzle("Puzzle2x3", 6));
			Host.Scenes["LevelEditorScene"] = new[]
			{
				new ObjectSpec("Main Camera", "Camera").Tagged("MainCamera").At(0f, 0f, -10f),
				editor,
				new ObjectSpec("Board").With(new ObjectSpec("cellMold", "LECell", "BoxCollider", "EventTrigger").Inactive()
					.With(new ObjectSpec("selectionImg", "Image").Inactive(), new ObjectSpec("ConveyorPortal").With(Enumerable.Range(0, 4).Select(d => new ObjectSpec("Side" + d)).ToArray()))),
				new ObjectSpec("LevelDataFinder", "LevelDataFinder", "CustomSerialize"),
			};
		}

		static ObjectSpec Tool(string name, string type, int index, int variants)
		{
			return new ObjectSpec(name, "LEItem").Set("type", type).Set("index", index).Array("variantImages", variants);
		}

		/// <summary>A puzzle tool: its images for each turn under variants/Rotate0, Rotate90 and Rotate270.</summary>
		static ObjectSpec Puzzle(string name, int cells)
		{
			return Tool(name, "PUZZLE", cells / 2 - 1, 0).With(new ObjectSpec("variants").With(new[] { 0, 90, 270 }.Select(r =>
				new ObjectSpec("Rotate" + r).With(Enumerable.Range(0, cells).Select(i => new ObjectSpec("Part" + i, "Image")).ToArray())).ToArray()));
		}
	}

	/// <summary>
	/// The Unity editor's way into the level editor: its scene played with a level. OpenLevelEditor
	/// enters it on the shipped level of that global number.
	/// </summary>
	public class EditorMenu : MonoBehaviour
	{
		void OpenLevelEditor(int number)
		{
			Data.Level level = DataContainer<Data.Root>.Data.themes.SelectMany(t => t.levels).FirstOrDefault(l => l.GlobalIndex == number);
			Scene.ChangeUnityScene("LevelEditorScene", "LevelEditor", level, null);
		}
	}
}
