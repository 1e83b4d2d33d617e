/*
 * Stands in for the level editor's Unity scene ("LevelEditorScene") and for the Unity editor's way
 * into it. The scene's root objects carry their scripts: the editor with its tool palettes (the
 * variant images, puzzle turns and named tools its code reads by number or by name; the other
 * tools are blank buttons the filling makes), the board with the cell mold, and the batch data
 * tools. EditorMenu (in the main scene) plays the editor scene on a shipped level, as opening
 * that scene in the Unity editor does: `send EditorMenu OpenLevelEditor N`.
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
			// The images the cells take by number: a piece's colours, treasures and blockers, gold,
			// the invisible obstacle, the 2x2 parts, the switch groups, the bosses, the belts, the
			// shades and the drop directions.
			editor.With(Tool("pieces0", 8), Tool("pieces34", 1), Tool("panels2", 2), Tool("panels31", 4), Tool("panels58", 2), Tool("shade", 3), Tool("dropDirectionRoot", 4),
				Tool("Panel_Plate_Clockwise", 4), Tool("Panel_Plate_Counterclockwise", 4), Puzzle("Puzzle2x1", 2), Puzzle("Puzzle2x2", 4), Puzzle("Puzzle2x3", 6));
			editor.With(new[] { 8, 9, 10, 11, 12, 15, 26, 27, 28, 29 }.Select(i => Tool("pieces" + i, 5)).ToArray());
			editor.With(new[] { 11, 18, 22, 30, 33, 40, 41, 42, 44, 45 }.Select(i => Tool("panels" + i, i < 40 ? 4 : 6)).ToArray());
			Host.Scenes["LevelEditorScene"] = new[]
			{
				new ObjectSpec("Main Camera", "Camera").Tagged("MainCamera").At(0f, 0f, -10f),
				editor,
				new ObjectSpec("Board").With(new ObjectSpec("cellMold", "LECell", "BoxCollider", "EventTrigger").Inactive()
					.With(new ObjectSpec("ConveyorPortal").With(Enumerable.Range(0, 4).Select(d => new ObjectSpec("Side" + d)).ToArray()))),
				new ObjectSpec("LevelDataFinder", "LevelDataFinder", "CustomSerialize"),
			};
		}

		static ObjectSpec Tool(string name, int variants)
		{
			return new ObjectSpec(name, "LEItem").Array("variantImages", variants);
		}

		/// <summary>A puzzle tool: its images for each turn under variants/Rotate0, Rotate90 and Rotate270.</summary>
		static ObjectSpec Puzzle(string name, int cells)
		{
			return new ObjectSpec(name, "LEItem").With(new ObjectSpec("variants").With(new[] { 0, 90, 270 }.Select(r =>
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
