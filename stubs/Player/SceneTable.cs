/*
 * Stands in for the content a Unity build carries, without art or field values: the root objects
 * of each Unity scene with the scripts they carry (children, tags and the lengths of array fields
 * where the game needs them; popups and overlays inactive), and the prefabs whose script is not
 * named after them. Script names resolve by reflection; one not in the game build is skipped.
 */
using System;
using System.Linq;
using UnityEngine.Hosting;

namespace Player
{
	public static class SceneTable
	{
		public static void Fill()
		{
			// The world map: its camera scrolls inside the MainScene object; overlay and popups wait inactive.
			Host.Scenes["MainScene"] = new[]
			{
				new ObjectSpec("MainScene", "WorldMapSceneHandler").With(new ObjectSpec("Main Camera", "Camera").Tagged("MainCamera").At(0f, 0f, -10f)),
				new ObjectSpec("Intro", "Intro"),
				new ObjectSpec("MenuScene", "MenuSceneHandler"),
				new ObjectSpec("WorldOverlay", "WorldOverlayHandler").Inactive().Array("attendItems", 7).Array("flowers", 2).Array("candies", 7)
					.With(Each("candies", 7, i => new ObjectSpec("candies" + i, "Candy", "MeshRenderer"))),
				Popup("LevelReadyPopup").Array("starBgs", 3).Array("stars", 3).Array("rewardCoinTexts", 3).Array("items", 3)
					.With(Each("items", 3, i => Button("items" + i, "items" + i, "OnClickButton", "BoosterItem"))),
				Popup("EpisodeClearPopup"), Popup("HavingFunPopup"), Popup("ADFreePopup"), Popup("QuitPopup"),
				Popup("RatePopup"), Popup("SendFeedbackPopup"), Popup("ThankyouPopup"),
				Popup("SettingPopup").With(Toggle("notification", "SettingPopup", "OnToggleDaily"), Toggle("sfx", "SettingPopup", "OnToggleSFX"), Toggle("bgm", "SettingPopup", "OnToggleBGM")),
				Popup("GameServicePopup").With(Button("signinBtn", "GameServicePopup", "OnClickSignIn"), Button("signoutBtn", "GameServicePopup", "OnClickSignOut"),
					new ObjectSpec("leaderAndAchivBtn").With(Button("leaderboardBtn", "GameServicePopup", "OnClickLeaderboard"), Button("achievementBtn", "GameServicePopup", "OnClickAchievement")),
					Button("closeBtn", "GameServicePopup", "OnClickClose")),
				Popup("DailySpinPopup").Array("lights", 2).Array("items", 8)
					.With(Each("items", 8, i => new ObjectSpec("items" + i, "DailyItem").With(new ObjectSpec("icon", "tk2dSprite")))),
				Popup("All3StarPopup").With(Button("openBtn", "All3StarPopup", "OnClickOpen", "tk2dSprite")), Popup("RewardAll3StarPopup"),
				HowToPlay(), Popup("BuyPopup"), Store(),
				new ObjectSpec("EditorMenu", "Player.EditorMenu"),
			};
			// The board (GameManager first: the effects read it in their Awake); the piece and panel
			// fields stay empty, so GameManager adds its definitions itself.
			Host.Scenes["PlayScene"] = new[]
			{
				new ObjectSpec("Main Camera", "Camera").Tagged("MainCamera").At(0f, 0f, -10f),
				new ObjectSpec("GameManager", "GameManager"),
				new ObjectSpec("EffectManager", "EffectManager").Array("colorPieceMaterialList", 6).Array("colorBlockerMaterialList", 6).Array("colorAbsorberMaterialList", 6),
				new ObjectSpec("MissionCollectManager", "MissionCollectManager"),
				new ObjectSpec("PlayOverlay", "PlayOverlayHandler").Inactive().Array("itemButtons", 5).With(
					Mission("mission"), new ObjectSpec("missionMask", "tk2dUIMask"), Mission("bossMission").With(new ObjectSpec("Progress", "BossProgress").Array("bars", 29).With(new ObjectSpec("progressFgMask", "tk2dUIMask"), new ObjectSpec("progressMask", "tk2dUIMask"))),
					new ObjectSpec("ScoreProgress", "ScoreProgress").Array("stars", 3).With(Each("stars", 3, i => new ObjectSpec("stars" + i, "tk2dSprite").With(new ObjectSpec("Particle", "ParticleSystem"))))
				).With(Each("itemButtons", 5, i => new ObjectSpec("itemButtons" + i, "ItemButton", "tk2dUIItem", "tk2dUIToggleButton", "BoxCollider").At((i - 2) * 1.5f, -8f)
					.Link("uiItem", "itemButtons" + i).Link("sendMessageTarget", "PlayOverlay").Set("SendMessageOnToggleMethodName", "OnClickItem"))),
				new ObjectSpec("TwotwoSpeedController", "TwotwoSpeedController"),
				new ObjectSpec("ItemUseManager", "ItemUseManager"),
				new ObjectSpec("PlayScene", "PlaySceneHandler"),
				// The tutorial has its own camera and lies behind the board, so the board's raycasts (ItemUseManager's)
				// reach the board; its masks (active clones of maskPrefab, PlayOverlay has its own missionMask) take `tap`.
				new ObjectSpec("TutorialOverlay", "TutorialOverlayHandler").Inactive().At(0f, 0f, 20f).With(new ObjectSpec("cam", "Camera"), new ObjectSpec("maskPrefab", "tk2dUIMask", "BoxCollider")),
				Popup("RibbonPopup").Array("missions", 4).With(Missions("Text")),
				Popup("SoSweetPopup"),
				Popup("ClearPopup").Array("stars", 3).Array("starBds", 3).Array("rewards", 3).Array("particles", 3).Array("rewardCoinTexts", 3).With(
					new ObjectSpec("coin").With(new ObjectSpec("ClearPopupCoin"), new ObjectSpec("Icon")),
					new ObjectSpec("treasure", "TreasureCircleAnimation"),
					Button("btnLevel", "ClearPopup", "OnClickLevel", "ClearPopupButton"), Button("btnNext", "ClearPopup", "OnClickNext", "ClearPopupButton"),
					Button("btnReplay", "ClearPopup", "OnClickReplay", "ClearPopupButton")),
				Popup("ContinuePopup").Array("missions", 4).With(Missions("Text")),
				Popup("FailPopup"), Popup("PausePopup").With(Toggle("sfx", "PausePopup", "OnToggleSFX"), Toggle("bgm", "PausePopup", "OnToggleBGM")), HowToPlay(), Popup("BuyPopup"), Popup("RewardPopup"), Store(),
			};
			EditorScene.Fill();
			Host.Prefabs["Level"] = Button("Level", "Level", "OnClick", "PriveLio.LevelItem").Array("stars", 3).Array("bosses", 7)
				.With(Each("bosses", 7, i => new ObjectSpec("bosses" + i).Inactive()));
			Host.Prefabs["Badge"] = Button("Badge", "Badge", "OnClickBadge", "Badge");
			Host.Prefabs["WorldMapTheme"] = new ObjectSpec("WorldMapTheme", "WorldMapTheme").Array("starBoxes", 2).With(
				new ObjectSpec("top").At(0f, 48f), new ObjectSpec("bottom"), new ObjectSpec("mid1", "tk2dSprite"), new ObjectSpec("mid2", "tk2dSprite"),
				new ObjectSpec("showHeel", "ShowHeel").Array("marshmallows", 3).Array("marshmallowShadows", 3).Array("marshmallowPaths", 7),
				new ObjectSpec("LandDeco", "LandDeco").Array("decoObjs", 3).Set("forceActiveCount", 1)
			).With(Each("starBoxes", 2, i => Button("starBoxes" + i, "starBoxes" + i, "OnClickStarBox", "StarBox").Set("starBoxIndex", i)));
			Host.Prefabs["Clear/ClearPopupCoin"] = new ObjectSpec("ClearPopupCoin").With(new ObjectSpec("Trail", "ParticleSystem"));
			Host.Prefabs["Clear/CoinGlow"] = new ObjectSpec("CoinGlow", "ParticleSystem");
			Host.Prefabs["Clear/CoinPang"] = new ObjectSpec("CoinPang").With(new ObjectSpec("pang", "ParticleSystem"));
			Host.Prefabs["Hammer_Effect"] = new ObjectSpec("Hammer_Effect", "DefaultEffect").With(new ObjectSpec("Hammer"));
			Host.Prefabs["IngameLineBreakerEffect"] = new ObjectSpec("IngameLineBreakerEffect", "DefaultEffect").With(new ObjectSpec("HoneyStick", "tk2dSprite"),
				new ObjectSpec("Left", "tk2dSlicedSprite"), new ObjectSpec("Center", "tk2dSlicedSprite"), new ObjectSpec("Right", "tk2dSlicedSprite"));
			Host.Prefabs["Piece"] = new ObjectSpec("Piece", "Block").With(new ObjectSpec("blendTF"), new ObjectSpec("movebomb", "tk2dSprite"), new ObjectSpec("doubleLifeSugar", "tk2dSprite"), new ObjectSpec("climber", "tk2dSlicedSprite"), new ObjectSpec("movingMoleImage", "tk2dSlicedSprite")).Array("movingMoleMasks", 2).Array("chameleonSprites", 6).Array("chameleonMaterials", 6);
			Host.Prefabs["BlockPoint"] = new ObjectSpec("BlockPoint", "BlockPoint").With(new ObjectSpec("text", "TextMeshPro", "MeshRenderer"));
			Host.Prefabs["GainedMissionItem2"] = new ObjectSpec("GainedMissionItem2", "tk2dSprite").With(new ObjectSpec("Fonduechoco"));
			Host.Prefabs["Shaded"] = new ObjectSpec("Shaded", "Shaded").Array("glassSprites", 3).Array("cocoaSprites", 3);
			Host.Prefabs["Puzzle"] = new ObjectSpec("Puzzle", "Puzzle").Array("sprites", 3);
			// The special pieces' effects: the rainbow's spinning ring and its trails, the flying twotwo.
			Host.Prefabs["RainbowAnimation"] = new ObjectSpec("RainbowAnimation").With(new ObjectSpec("Root").With(new ObjectSpec("RainbowImage", "tk2dSprite")));
			Host.Prefabs["Trail2"] = new ObjectSpec("Trail2", "SpriteRenderer");
			Host.Prefabs["Twotwo"] = new ObjectSpec("Twotwo", "DefaultEffect", "tk2dSprite", "tk2dSpriteAnimator").With(new ObjectSpec("TwotwoCombination", "tk2dSprite"));
			Host.Prefabs["WordEffect"] = new ObjectSpec("WordEffect", "WordEffect").Array("lollipopObj", 3);
			// The panel views (the lava cake and the fountain on a plate's view come at play), and
			// the things the plates carry.
			Func<string, string, ObjectSpec> panelView = (name, script) => new ObjectSpec(name, script)
				.With(new ObjectSpec("factoryCenter", "tk2dSprite", "PortalAnimation"), new ObjectSpec("dropAnimation", "tk2dSprite", "tk2dSpriteAnimator"))
				.Link("_4matchSpreader", "").Link("pancakeFountain", "");
			Host.Prefabs["Panel"] = panelView("Panel", "Panel");
			Host.Prefabs["HiddenBlockCover"] = panelView("HiddenBlockCover", "Land").Array("lifes", 3);
			Host.Prefabs["JamJar"] = panelView("JamJar", "JamJar").Array("blasts", 3).Array("fgSprites", 2).Array("bgSprites", 2).Array("blastSprites", 6);
			Host.Prefabs["ColorPie5"] = panelView("ColorPie5", "Panel");
			Host.Prefabs["ColorPie6"] = panelView("ColorPie6", "Panel");
			Host.Prefabs["BlockSpreader"] = new ObjectSpec("BlockSpreader", "LavaCake").Array("candies", 4);
			Host.Prefabs["PancakeFountain"] = new ObjectSpec("PancakeFountain", "PancakeFountain").Array("pancakes", 4);
			Host.Prefabs["SpecialOfferEffect"] = new ObjectSpec("SpecialOfferEffect", "tk2dSprite");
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

		static ObjectSpec Popup(string name) { return new ObjectSpec(name, name + "Handler").Inactive(); }

		static ObjectSpec[] Each(string field, int n, System.Func<int, ObjectSpec> make) { return System.Linq.Enumerable.Range(0, n).Select(make).ToArray(); }

		/// <summary>A tk2d button as the Unity scene wires it: a click sends method to the target object.</summary>
		static ObjectSpec Button(string name, string target, string method, params string[] scripts)
		{
			return new ObjectSpec(name, scripts.Concat(new[] { "tk2dUIItem", "BoxCollider" }).ToArray()).Link("sendMessageTarget", target).Set("SendMessageOnClickMethodName", method);
		}

		/// <summary>A tk2d toggle button as the Unity scene wires it: a click flips it and sends method to the target object.</summary>
		static ObjectSpec Toggle(string name, string target, string method)
		{
			return new ObjectSpec(name, "tk2dUIItem", "tk2dUIToggleButton", "BoxCollider").Link("uiItem", name).Link("sendMessageTarget", target).Set("SendMessageOnToggleMethodName", method);
		}

		// Five pages side by side in the scroll page.
		static ObjectSpec HowToPlay()
		{
			return Popup("HowToPlayPopup").With(new ObjectSpec("_scrollPage", "tk2dUIScrollPage").Array("pages", 5).With(Each("pages", 5, i => new ObjectSpec("pages" + i).At(i * 7f, 0f))));
		}

		// Goal slots: an icon (with its fondue overlay), a count text and a done mark each.
		static ObjectSpec[] Missions(string text, string field = "missions")
		{
			return Each(field, 4, i => new ObjectSpec(field + i).With(new ObjectSpec("Icon", "tk2dSprite").With(new ObjectSpec("Fonduechoco")),
				new ObjectSpec(text, "TextMeshPro"), new ObjectSpec("CompleteIcon")));
		}

		static ObjectSpec Mission(string name) { return new ObjectSpec(name, "Mission").Array("multiTargets", 4).With(Missions("Count", "multiTargets")); }

		// The store's ten items, one per STOREITEM but NONE, each with its button named by its shop id ("35coins").
		static ObjectSpec Store()
		{
			string[] ids = { "_35COINS", "_190COINS", "_385COINS", "_810COINS", "_2065COINS", "_4375COINS", "_ADSFREE", "_HONEYSPACK", "_JENNYSPACK", "_LOLLYPOLLYPACK" };
			return Popup("StorePopup").Array("storeItems", 10).With(Each("storeItems", 10, i => new ObjectSpec("storeItems" + i, "StoreItem").Set("storeItem", ids[i])
				.With(Button(ids[i].Substring(1).ToLower(), "StorePopup", "OnClickStoreItem"))));
		}
	}
}
