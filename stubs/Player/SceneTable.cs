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
				new ObjectSpec("GameServicePopup", "GameServicePopupHandler").Inactive(),
			};
			// The board (GameManager first: the effects read it in their Awake); the piece and panel
			// fields stay empty, so GameManager adds its definitions itself.
			Host.Scenes["PlayScene"] = new[]
			{
				new ObjectSpec("Main Camera", "Camera").Tagged("MainCamera").At(0f, 0f, -10f),
				new ObjectSpec("GameManager", "GameManager"),
				new ObjectSpec("EffectManager", "EffectManager").Array("colorPieceMaterialList", 6).Array("colorBlockerMaterialList", 6).Array("colorAbsorberMaterialList", 6),
				new ObjectSpec("MissionCollectManager", "MissionCollectManager"),
				new ObjectSpec("PlayOverlay", "PlayOverlayHandler").With(new ObjectSpec("mission", "Mission"), new ObjectSpec("bossMission", "Mission").With(new ObjectSpec("Progress", "BossProgress").Array("bars", 29))),
			};
			Host.Prefabs["Piece"] = new ObjectSpec("Piece", "Block").With(new ObjectSpec("blendTF")).Array("movingMoleMasks", 2).Array("chameleonSprites", 6).Array("chameleonMaterials", 6);
			Host.Prefabs["BlockPoint"] = new ObjectSpec("BlockPoint", "BlockPoint").With(new ObjectSpec("text", "TextMeshPro", "MeshRenderer"));
			Host.Prefabs["GainedMissionItem2"] = new ObjectSpec("GainedMissionItem2", "tk2dSprite").With(new ObjectSpec("Fonduechoco"));
			Host.Prefabs["Shaded"] = new ObjectSpec("Shaded", "Shaded").Array("glassSprites", 3).Array("cocoaSprites", 3);
			Host.Prefabs["Puzzle"] = new ObjectSpec("Puzzle", "Puzzle").Array("sprites", 3);
			Host.Prefabs["WordEffect"] = new ObjectSpec("WordEffect", "WordEffect").Array("lollipopObj", 3);
			foreach (string form in new[] { "GreenBoss", "OrangeBoss", "RedBoss", "PurpleBoss", "BlueBoss", "YellowBoss", "TreasureBoss" })
				Host.Prefabs[form] = new ObjectSpec(form, "BossForm").Array("animators", form == "TreasureBoss" ? 8 : 6);
			foreach (string effect in new[] { "Crash_red", "Crash_yellow", "Crash_green", "Crash_blue", "Crash_purple", "Crash_orange",
				"Line_red", "Line_yellow", "Line_green", "Line_blue", "Line_purple", "Line_orange", "Change_block", "SwipeEffect",
				"TouchBlock", "Crash_cake", "Crash_ice", "Crash_shade_1", "Crash_shade_2", "Crash_shade_3", "Crash_blocker",
				"BombExplosion_L", "BombExplosion_S", "Crash_lock", "Crash_multiBlocker_1", "Crash_multiBlocker_2", "Spinstar",
				"Crash_cage", "SmokeEffect", "Crash_bomb", "Crash_increaser", "Crash_increaserHolder", "ChocoSplashEffect",
				"Crash_fixedBlocker", "RainbowRainbowEffect", "Crash_land_0", "Crash_land_1", "Crash_land_2", "StarEffect",
				"CandyTreeEffect", "BlockAbsorberEffect" })
				Host.Prefabs[effect] = new ObjectSpec(effect, "DefaultEffect").With(new ObjectSpec("_colorMaterialChangePart", "ParticleSystem", "MeshRenderer"));
		}
	}
}
