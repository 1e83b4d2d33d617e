/*
 * Stands in for the content a Unity build carries, without art or field values: the root objects
 * of each Unity scene with the scripts they carry (children, tags and the lengths of array fields
 * where the game needs them; popups and overlays inactive), and the prefabs whose script is not
 * named after them. Script names resolve by reflection; one not in the game build yet is skipped.
 * Later issues extend the tables, e.g.
 *     new ObjectSpec("WorldOverlay", "WorldOverlayHandler").Inactive().Array("attendItems", 7)
 *     Host.Prefabs["Level"] = new ObjectSpec("Level", "PriveLio.LevelItem");
 */
using UnityEngine.Hosting;

namespace Player
{
	public static class SceneTable
	{
		public static void Fill()
		{
			Host.Scenes["MainScene"] = new[]
			{
				new ObjectSpec("Main Camera", "Camera").Tagged("MainCamera").At(0f, 0f, -10f),
				new ObjectSpec("Intro", "Intro"),
				new ObjectSpec("MenuScene", "MenuSceneHandler"),
			};
		}
	}
}
