/*
 * Renders one world-map level node from a theme and a level record. UpdateItem picks the
 * background, symbol and stars, then shows either a number label or a boss or chest marker, and
 * enables the collider. SetBoss scans the level's 81-cell panel grid, then its piece grid. OnClick
 * forwards the item, theme and level to the world map handler, so it relies on fields that
 * UpdateItem sets.
 */
namespace PriveLio
{
	using System;
	using UnityEngine;
	using PriveLio.Diagnostics;
	public class LevelItem : BMRecycler 
	{
		public tk2dSprite background;
		public tk2dSprite symbol;
		public TMPro.TextMeshPro number;
		public tk2dSprite[] stars;
		public GameObject emptyStars;
		public GameObject boss;
		public GameObject chest;
		public GameObject[] bosses;
		public static Action<LevelItem, Data.Theme, Data.Level> onClickLevel;
		public float splinePos;
		public BoxCollider boxCollider;
		public int levelNumber;

		Data.Theme theme;
		public Data.Level level;
		/// <summary>
		/// Indexed by the integer value of LEVEL_TYPE in SetSymbol, so its order must match that
		/// enum.
		/// </summary>
		string[]  symbolNames = {"bigboss", "cocoa", "goldbar", "marshmallong", "mug", "normal", "choco"};
		public void UpdateItem(Data.Theme _theme, Data.Level _level)
		{
			Debugger.Assert(_theme != null);
			Debugger.Assert(_level != null);
			
			theme = _theme;
			level = _level;

			// Stars show only for an opened, cleared level; otherwise the empty-star frame and
			// every star are hidden.
			if(level.Opened == true && level.record.Cleared == true)
			{
				emptyStars.SetActive(true);			
				for(int i = 0; i < stars.Length; ++i)
				{
					stars[i].gameObject.SetActive(true);
					if(stars[i].gameObject.activeSelf)
					{
						// The first Grade stars stay on: with Grade 2 and three stars, stars 0 and
						// 1 show and star 2 is hidden.
						if(i < level.record.Grade)
						{
							stars[i].gameObject.SetActive(true);
						}
						else
						{
							stars[i].gameObject.SetActive(false);
						}
					} 
				}
			}
			else
			{
				emptyStars.SetActive(false);
				for(int i=0; i<stars.Length; ++i)
				{
					stars[i].gameObject.SetActive(false);
				}
			}						
			SetBackground();
			SetSymbol();

			levelNumber = _level.ViewIndex;

			// Boss levels hide the number; once cleared they show neither boss nor chest.
			if(level.isBossGame == true)
			{
				number.gameObject.SetActive( false);
				boss.transform.localPosition = new Vector3(-1.32f, 0.29f, 0f);
				if(level.record.Cleared == false)
				{
					boss.SetActive(true);
					SetBoss();
				}
				else
				{
					boss.SetActive(false);
					chest.SetActive(false);
				}
			}
			else
			{
				// Three-digit numbers use a smaller font: 99 gets size 12, 100 gets 9.
				number.fontSize = levelNumber < 100 ? 12 : 9;
				number.text = levelNumber.ToString();
				number.gameObject.SetActive(true);
				boss.SetActive(false);
				chest.SetActive(false);
			}
						
			// Locked levels stay unclickable unless the cheat flag is on.
			boxCollider.enabled = _level.Opened || Profile.IsEnableCheat;
		}

		/// <summary>
		/// Hides all markers, then shows one: the tutorial boss for an uncleared level with
		/// GlobalIndex 6, else the first boss panel, else boss 4 if a BOSS_4 piece exists. Assumes
		/// panels and pieces hold at least 81 entries.
		/// </summary>
		void SetBoss()
		{
			chest.SetActive(false);

			for(int i=0,count=bosses.Length; i<count; ++i)
			{
				bosses[i].SetActive(false);
			}

			if(level.record.Cleared == false && level.GlobalIndex == 6)
			{
				SetTutorialBoss();
				return;
			}

			bool bossShown = false;

			if(level.panels != null)
			{
				for(int i=0; i<9*9; ++i)
				{
					switch(level.panels[i])
					{
						case (int)PANELS.BOSS_1:
						bossShown = true;
						bosses[0].SetActive(true);
						break;
						case (int)PANELS.BOSS_2:
						bossShown = true;
						bosses[1].SetActive(true);
						break;
						case (int)PANELS.BOSS_3:
						bossShown = true;
						bosses[2].SetActive(true);
						break;
						case (int)PANELS.BOSS_5:
						bossShown = true;
						bosses[4].SetActive(true);
						break;
						case (int)PANELS.BOSS_6:
						bossShown = true;
						bosses[5].SetActive(true);
						break;
						case (int)PANELS.BOSS_PANEL:
						bossShown = true;
						SetChestPosition();
						chest.SetActive(true);
						break;
					}
					// Stops at the first match, so only the earliest boss panel is shown.
					if(bossShown == true)
						break;
				}
			}

			// The piece grid is checked only when no boss panel matched.
			if(bossShown == false)
			{
				if(level.pieces != null)
				{
					for(int i=0; i<9*9; ++i)
					{
						if(level.pieces[i] == (int)PIECES.BOSS_4)
						{
							bosses[3].SetActive(true);
							break;	
						}
					}
				}
			}		
		}

		void SetChestPosition()
		{
			if( level.GlobalIndex == 207)
			{
				chest.transform.localPosition = new Vector3( 1.65f, 0.29f, 0.0f);
			}
			else
			{
				chest.transform.localPosition = new Vector3( -1.65f, 0.29f, 0.0f);
			}
		}

		public void SetTutorialBoss()
		{
			for(int i=0,count=bosses.Length; i<count; ++i)
			{
				bosses[i].SetActive(false);
			}
			boss.SetActive(true);
			bosses[6].SetActive(true);
		}

		public void DisableBoss()
		{
			boss.SetActive(false);
			chest.SetActive(false);			
		}

		public void SetBackground()
		{
			// Hard levels take priority, so they never get the lock or clear sprite.
			if(level.isHardLevel == true)
			{
				background.spriteName = "obj_levelball_hard";
			}
			else if(level.Opened == true)
			{
				background.spriteName = level.record.Cleared == true ? "obj_levelball_clear" : "obj_levelball_stay";
			}
			else
			{
				background.spriteName = "obj_levelball_lock";			
			}
		}	
		
		void SetSymbol()
		{
			LEVEL_TYPE levelType = GetLevelType();

			Debugger.Assert((int)levelType < symbolNames.Length);

			symbol.spriteName = "img_levelsymbol_"+symbolNames[(int)levelType];
			// Opened or hard levels get a raised, untinted symbol; locked ones sit lower and
			// tinted.
			if(level.isHardLevel == true || level.Opened == true)
			{
				symbol.transform.localPosition = new Vector3(-0.02f, 0.25f, -1f);
				symbol.color = Color.white;
			}
			else
			{
				symbol.transform.localPosition = new Vector3(-0.02f, 0.155f, -1f);
				symbol.color = (new Color( (float)187/255, (float)162/255, (float)188/255 ) );
			}			
		}
		
		/// <summary>
		/// Checks run in priority order, so a boss game that also has puzzleInfos still reports
		/// BIGBOSS.
		/// </summary>
		LEVEL_TYPE GetLevelType()
		{
			if(level.isBossGame == true)
				return LEVEL_TYPE.BIGBOSS;
			if(level.puzzleInfos != null)
				return LEVEL_TYPE.GOLDENTICKET;
			if(level.isMovingMoleGame == true)
				return LEVEL_TYPE.COCOA;
			if(level.isClearUnderLayerGame == true)
				return LEVEL_TYPE.CHOCO;
			if(level.isClearHiddenPiece == true)
				return LEVEL_TYPE.GOLDENCANDY;
			if(level.isCollectSinkerGame == true)
				return LEVEL_TYPE.MUG;
			return LEVEL_TYPE.NORMAL;		
		}

		void OnClick(tk2dUIItem item)
		{
			// Passes the theme and level cached by UpdateItem, which are null if it never ran.
			Scene.SendMessage<WorldMapSceneHandler>("OnClickLevel", new object[] { this, theme, level }, SendMessageOptions.RequireReceiver);
		}
	}
}
