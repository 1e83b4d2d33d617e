/*
 * Builds and keeps current the mission goal panel of a puzzle level: up to four target slots in
 * multiTargets, each with an icon, a remaining count and a completion mark. UpdateMission reads
 * the level's goal flags through JMFUtils.GM and fills slots in a fixed category order with
 * SetTargetInfo. For each goal it records a MissionInfo in the static missionInfoList and
 * subscribes a JMFRelay handler. Those handlers all lead into SetMissionItem, which finds the slot
 * by the mode string kept in targetMode, updates its count with a pulse tween and marks the
 * matching MissionInfo cleared at zero. DeleteEvent runs before each rebuild and on destroy, so
 * handlers on the static relay events are neither doubled nor left behind.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using PriveLio.Diagnostics;

public class Mission : MonoBehaviour
{
	public static List<object>	twotwoCandidateList = new List<object>();

	/// <summary>
	/// Slot objects for the goals, filled in order from index 0. Each slot needs the children
	/// "Icon" (with a "Fonduechoco" child), "Count" and "CompleteIcon", because the lookups below
	/// call Find on those names without a null check.
	/// </summary>
	public GameObject[]			multiTargets;

	/// <summary>
	/// Upper bound on filled slots. Every category checks it before adding a slot, and the
	/// per-index loops stop as soon as count reaches it.
	/// </summary>
	private const int			MAX_COUNT				= 4;

	/// <summary>
	/// Mode string for each filled slot, in the same index order as multiTargets.
	/// GetTargetIndexByMode searches this list, so a slot is found only by the exact string given
	/// to SetTargetInfo.
	/// </summary>
	public List<string>			targetMode				= new List<string>();
	/// <summary>
	/// Static, so all instances share it, and both update methods clear it. Sinker and
	/// multi-blocker entries are matched back to their slots through GetGoalName.
	/// </summary>
	public static List<MissionInfo> missionInfoList		= new List<MissionInfo>();

	#region UpdateMission

	/// <summary>
	/// Rebuilds the slots from the current level. Handlers are removed first, so calling this again
	/// does not subscribe a second copy to any relay event.
	/// </summary>
	public void UpdateMission()
	{
		DeleteEvent();

		targetMode.Clear();
		missionInfoList.Clear();

		// Index of the next free slot. SetTargetInfo writes to multiTargets[count] and then
		// increments it through the ref parameter.
		int	count	= 0;
		
		if( JMFUtils.GM.CurrentLevel.isClearUnderLayerGame )
		{
			// When a later category finds all slots already full, the method returns here, before
			// SetMissionPosition at the end runs.
			if( MAX_COUNT <= count )
					return;

			// Same mode and count either way. Only the sprite changes: the glass sprite when the
			// level has puzzle infos, otherwise the field sprite.
			if( JMFUtils.GM.CurrentLevel.puzzleInfos != null )
				SetTargetInfo( ref count,
						MISSION_TYPE.UNDER_LAYER.ToString(),
						"obj_glass1",
						JMFUtils.GM.UnderLayerCount,
						0.55f, false );
			else
				SetTargetInfo( ref count,
						MISSION_TYPE.UNDER_LAYER.ToString(),
						"movingmole_field",
						JMFUtils.GM.UnderLayerCount,
						0.55f, false );

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.UNDER_LAYER, false));
			JMFRelay.OnChangeRemainShadeForDisplay		+= OnChangeRemainShade;
		}

		if( JMFUtils.GM.CurrentLevel.isClearIncreaserGame )
		{
			if( MAX_COUNT <= count )
				return;

			SetTargetInfo( ref count,
					MISSION_TYPE.INCREASER.ToString(),
					"caramel",
					CaramelPanel.TotalCount,
					0.7f);

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.INCREASER, false));
			JMFRelay.OnChangeRemainCaramel				+= OnChangeRemainCaramel;
		}

		if( JMFUtils.GM.CurrentLevel.isClearBlockerGame )
		{
			if( MAX_COUNT <= count )
				return;

			// Adds one slot per blocker index with a positive target. Example: blockers {0, 3, 2}
			// gives slots for indices 1 and 2 with counts 3 and 2, and index 0 is skipped.
			for( int i = 0; i < JMFUtils.GM.CurrentLevel.blockers.Length; i++ )
			{
				if(  JMFUtils.GM.CurrentLevel.blockers[i] <= 0)
					continue;

				SetTargetInfo(	ref count,
								((BLOCKER_TYPE)i).ToString(),
								MissionHelper.GetBlockerSpriteName((BLOCKER_TYPE)i),
								JMFUtils.GM.CurrentLevel.blockers[i],
								0.7f);
				// Only these four blocker types get a MissionInfo. Any other type still fills a
				// slot but has no entry that can be marked cleared.
				switch( (BLOCKER_TYPE)i )
				{
				case BLOCKER_TYPE.DEFAULT_BLOCKER:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.DEFAULT_BLOCKER, false));
					break;
				case BLOCKER_TYPE.MULTI_BLOCKER_1:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.MULTI_BLOCKER, false));
					break;
				case BLOCKER_TYPE.INCREASER_HOLDER:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.INCREASER_HOLDER, false));
					break;
				case BLOCKER_TYPE.CHANGER_TO_NORMALBLOCK:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.CHANGER_TO_NORMALBLOCK, false));
					break;
				default:
					break;
				}

				if( MAX_COUNT <= count )
					break;
			}

			// Subscribes only when the event has no handlers at all, so a listener already
			// attached elsewhere stops this one from being added.
			if (JMFRelay.OnCollectBlockerForDisplay == null)
				JMFRelay.OnCollectBlockerForDisplay += OnCollectBlockerForDisplay;
		}

		if( JMFUtils.GM.CurrentLevel.isClearCageGame)
		{
			if( MAX_COUNT <= count )
				return;
			
			SetTargetInfo(ref count,
					MISSION_TYPE.CAGE.ToString(),
					"wire_cage",
					CagePanel.TotalCount,
					0.55f);

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.CAGE, false));
			JMFRelay.OnChangeRemainCage					+= OnChangeRemainCage;
		}

		if( JMFUtils.GM.CurrentLevel.isClearFixedMultiBlocker)
		{
			if( MAX_COUNT <= count )
				return;

			SetTargetInfo(ref count,
					MISSION_TYPE.FIXED_MULTI_BLOCKER.ToString(),
					"obstacle_snow_01",
					JMFUtils.GM.CurrentLevel.fixedMultiBlockerTargetCount,
					0.7f);

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.FIXED_MULTI_BLOCKER, false));
			JMFRelay.OnChangeRemainSnow					+= OnChangeRemainFixedMultiBlocker;
		}

		if( JMFUtils.GM.CurrentLevel.isClearColorMatchBlocker)
		{
			if( MAX_COUNT <= count )
				return;

			SetTargetInfo(	ref count,
					MISSION_TYPE.COLOR_BLOCKER.ToString(),
					"icon_goal_gum",
					ColorIcingPanel.TotalCount,
					0.85f);

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.COLOR_BLOCKER, false));
			JMFRelay.OnChangeRemainIcing				+= OnChangeRemainColorBlocker;
		}
		
		if( JMFUtils.GM.CurrentLevel.isClearMoveBombGame )
		{
			if( MAX_COUNT <= count )
				return;

			SetTargetInfo(	ref count,
					MISSION_TYPE.TIMEBOMB.ToString(),
					"icon_goal_tb",
					Block.TotalCount_MoveBomb, 0.85f);

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.TIMEBOMB, false));
			JMFRelay.OnChangeRemainTimeBomb				+= OnChangeRemainTimeBomb;
		}
		
		if( JMFUtils.GM.CurrentLevel.isClearRandomChangerGame )
		{
			if( MAX_COUNT <= count )
				return;

			SetTargetInfo( ref count,
					MISSION_TYPE.RANDOM_CHANGER.ToString(),
					"icon_goal_mhat",
					Block.TotalCount_RandomChanger, 0.85f);

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.RANDOM_CHANGER, false));
			JMFRelay.OnChangeRemainMystery				+= OnChangeRemainRandomChanger;
		}
		
		if( JMFUtils.GM.CurrentLevel.isClearNormalBlockGame )
		{
			if( MAX_COUNT <= count )
				return;

			// Counts the color slots added. OnCollectJewel is subscribed only if at least one
			// color had a positive target.
			int		targetModeCount	= 0;

			for( int i = 0; i < JMFUtils.GM.CurrentLevel.numToGet.Length; i++)
			{
				if( JMFUtils.GM.CurrentLevel.numToGet[i] <= 0 )
					continue;

				// The mode is "BLOCK_" plus the COLOR_TYPE name for index i. OnCollectJewel builds
				// the same string from the event's index, so both must use the same enum.
				SetTargetInfo(	ref count,
								"BLOCK_" + ((COLOR_TYPE)i).ToString(),
								MissionHelper.GetNormalBlockSpriteName(i),
								JMFUtils.GM.CurrentLevel.numToGet[i],
								0.7f);
				targetModeCount++;

				switch( i )
				{
				case (int)COLOR_TYPE.RED:
					// These entries are the only ones built with the normal-block flag, which
					// gives MissionInfo a color index.
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_RED, true));
					break;
				case (int)COLOR_TYPE.YELLOW:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_YELLOW, true));
					break;
				case (int)COLOR_TYPE.GREEN:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_GREEN, true));
					break;
				case (int)COLOR_TYPE.BLUE:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_BLUE, true));
					break;
				case (int)COLOR_TYPE.PURPLE:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_PURPLE, true));
					break;
				case (int)COLOR_TYPE.ORANGE:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_ORANGE, true));
					break;
				default:
					break;
				}

				if( MAX_COUNT <= count )
					break;
			}

			if( 0 < targetModeCount )
				JMFRelay.OnCollectJewel			+= OnCollectJewel;
		}

		if( JMFUtils.GM.CurrentLevel.isCollectSinkerGame )
		{
			if( MAX_COUNT <= count )
				return;

			for( int i = 0; i < JMFUtils.GM.CurrentLevel.sinkers.Length; i++ )
			{
				if(  JMFUtils.GM.CurrentLevel.sinkers[i] <= 0)
					continue;

				// The last argument is true only for sinker goals. It shows the Fonduechoco child
				// on the slot icon.
				SetTargetInfo(	ref count,
								((SINKER_TYPE)i).ToString(),
								MissionHelper.GetSinkerSpriteName((SINKER_TYPE)i),
								JMFUtils.GM.CurrentLevel.sinkers[i],
								0.7f, true);
				switch( (SINKER_TYPE)i )
				{
				case SINKER_TYPE.SINKER_1:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.SINKER1, false));
					break;
				case SINKER_TYPE.SINKER_2:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.SINKER2, false));
					break;
				case SINKER_TYPE.SINKER_3:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.SINKER3, false));
					break;
				case SINKER_TYPE.SINKER_4:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.SINKER4, false));
					break;
				case SINKER_TYPE.SINKER_5:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.SINKER5, false));
					break;
				default:
					break;
				}

				if( MAX_COUNT <= count )
					break;
			}

			// Same guard as for blockers: it attaches only when the treasure event has no
			// subscribers.
			if (JMFRelay.OnCollectTreasureForDisplay == null)
				JMFRelay.OnCollectTreasureForDisplay		+= OnCollectSinkerForDisplay;
		}

		if( JMFUtils.GM.CurrentLevel.isCollectBoosterGame )
		{
			if( MAX_COUNT <= count )
				return;
			
			int		boosterCount	= 0;
			float	iconSize;
			for( int i = 0; i < JMFUtils.GM.CurrentLevel.specialPieces.Length; i++ )
			{
				if( JMFUtils.GM.CurrentLevel.specialPieces[i] <= 0)
					continue;

				// Only the X booster gets the smaller 0.7 icon scale. Every other booster uses
				// 0.85.
				if( (int)SJ_COMBINE_TYPE.X == i)
					iconSize = 0.7f;
				else
					iconSize = 0.85f;

				boosterCount++;

				// Concatenating the enum gives "BOOSTER_" plus its name, which matches the string
				// OnCollectSpecialJewel builds from its type argument.
				SetTargetInfo(	ref count,
								"BOOSTER_" + (SJ_COMBINE_TYPE)i,
								MissionHelper.GetBoosterSpriteName( (SJ_COMBINE_TYPE)i ),
								JMFUtils.GM.CurrentLevel.specialPieces[i],
								iconSize);

				switch( (SJ_COMBINE_TYPE)i )
				{
				case SJ_COMBINE_TYPE.LINE:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.BOOSTER_LINE, false));
					break;
				case SJ_COMBINE_TYPE.BOMB:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.BOOSTER_BOMB, false));
					break;
				case SJ_COMBINE_TYPE.RAINBOW:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.BOOSTER_RAINBOW, false));
					break;
				case SJ_COMBINE_TYPE.X:
					missionInfoList.Add(new MissionInfo(MISSION_TYPE.BOOSTER_X, false));
					break;
				default:
					break;
				}
				
				if( MAX_COUNT <= count )
					break;
			}

			if( 0 < boosterCount)
				JMFRelay.OnCollectSpecialJewel		+= OnCollectSpecialJewel;
		}

		if( JMFUtils.GM.CurrentLevel.isClearClimberGame )
		{
			if( MAX_COUNT <= count )
				return;
			
			SetTargetInfo(	ref count,
							MISSION_TYPE.CLIMBER.ToString(),
							"icon_goal_marsh",
							JMFUtils.GM.CurrentLevel.climberTargetCount,
							0.85f);

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.CLIMBER, false));
			JMFRelay.OnChangeRemainPenguinForDisplay	+= OnChangeRemainClimberForDisplay;
		}
		
		if( JMFUtils.GM.CurrentLevel.isClearBigBlokcerGame )
		{
			if( MAX_COUNT <= count )
				return;

			// A big-blocker level shows exactly one of two goals, each with its own mode, count
			// source and relay event.
			if( JMFUtils.GM.isBurstCakeLevel )
			{
				SetTargetInfo(	ref count,
								MISSION_TYPE.BIG_BURST_BLOCKER.ToString(),
								"icon_goal_burstcake",
								JMFUtils.GM.BurstCakeCount,
								0.85f);

				missionInfoList.Add(new MissionInfo(MISSION_TYPE.BIG_BURST_BLOCKER, false));
				JMFRelay.OnChangeRemainBurstCake				+= OnChangeRemainBurstCake;
			}
			else
			{
				SetTargetInfo(	ref count,
								MISSION_TYPE.BIG_BLOCKER.ToString(),
								"icon_goal_icecreamcake",
								JMFUtils.GM.CakeCount,
								0.85f);

				missionInfoList.Add(new MissionInfo(MISSION_TYPE.BIG_BLOCKER, false));
				JMFRelay.OnChangeRemainCake						+= OnChangeRemainCake;
			}
		}

		if( JMFUtils.GM.CurrentLevel.isClearChameleonGame )
		{
			if( MAX_COUNT <= count )
				return;
			
			SetTargetInfo(	ref count,
							MISSION_TYPE.CHAMELEON.ToString(),
							"icon_goal_ch",
							JMFUtils.GM.CurrentLevel.chameleonTargetCount,
							0.85f);

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.CHAMELEON, false));
			JMFRelay.OnChangeRemainChameleon			+= OnChangeRemainChameleon;
		}
		
		if( JMFUtils.GM.CurrentLevel.isClearMultiColorBlocker )
		{
			if( MAX_COUNT <= count )
				return;

			// The sprite name ends with the number of colors. Example: 6 active colors selects
			// "icon_goal_colorpie6". The assert reports levels with fewer than 5.
			int colorCount = JMFUtils.GM.colorIndices.Count;
			PriveLio.Diagnostics.Debugger.Assert( colorCount >= 5, "colorpie error - lv : " + JMFUtils.GM.CurrentLevel.GlobalIndex );
				
			SetTargetInfo(	ref count,
							MISSION_TYPE.MULTI_COLOR_BLOCKER.ToString(),
							"icon_goal_colorpie" + colorCount.ToString(),
							JMFUtils.GM.CurrentLevel.multiColorBlockerTargetCount,
							0.85f);

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.MULTI_COLOR_BLOCKER, false));
			JMFRelay.OnChangeRemainPie					+= OnChangeRemainPie;
		}
		
		if( JMFUtils.GM.CurrentLevel.isClearHiddenPiece )
		{
			if( MAX_COUNT <= count )
				return;
			
			SetTargetInfo(	ref count,
							MISSION_TYPE.HIDDEN_BLOCK.ToString(),
							"hidden_block",
							JMFUtils.GM.CurrentLevel.hiddnePieceTargetCount,
							0.85f);
			missionInfoList.Add(new MissionInfo(MISSION_TYPE.HIDDEN_BLOCK, false));
			JMFRelay.OnChangeRemainGold					+= OnChangeRemainGold;
		}
	
		// Keyed only on puzzleInfos being present, not on a goal flag. The target count is the
		// number of puzzle entries.
		if( JMFUtils.GM.CurrentLevel.puzzleInfos != null )
		{
			if( MAX_COUNT <= count )
				return;

			SetTargetInfo(	ref count,
							"PUZZLE",
							"icon_goal_tickets",
							JMFUtils.GM.CurrentLevel.puzzleInfos.Length,
							0.85f );
					
			missionInfoList.Add(new MissionInfo(MISSION_TYPE.PUZZLE, false));
			JMFRelay.OnChangeRemainPuzzle					+= OnChangeRemainPuzzle;
		}

		if( JMFUtils.GM.CurrentLevel.isMovingMoleGame )
		{
			if( MAX_COUNT <= count )
				return;

			SetTargetInfo(	ref count,
					MISSION_TYPE.MOVING_MOLE.ToString(),
					"movingmole_closemouth",
					JMFUtils.GM.CurrentLevel.movingMoleTargetCount,
					0.55f);

			missionInfoList.Add(new MissionInfo(MISSION_TYPE.MOVING_MOLE, false));
			JMFRelay.OnChangeRemainCocoaMarshmallow		+= OnChangeRemainCocoaMarshmallow;
		}

		if( JMFUtils.GM.CurrentLevel.isTwoTwoGame )
		{
			if( MAX_COUNT <= count )
				return;

			// This branch fills a slot and subscribes a handler but adds no MissionInfo.
			SetTargetInfo(	ref count,
					MISSION_TYPE.MOVING_MOLE.ToString(),
					"twotwo_blue",
					JMFUtils.GM.CurrentLevel.twoTwoPieceCount,
					0.55f);
			JMFRelay.OnChangeRemainTwotwo		+= OnChangeRemainTwotwo;
		}

		// Lays out the slots from the number of modes actually added.
		MissionHelper.SetMissionPosition(multiTargets, targetMode.Count, 1.2f);
	}

	/// <summary>
	/// Replaces all goals with a single boss goal in slot 0. Unlike UpdateMission, it subscribes no
	/// relay handler here.
	/// </summary>
	public void UpdateBossMission()
	{
		DeleteEvent();
		
		targetMode.Clear();
		missionInfoList.Clear();

		SetBossInfo(		"BOSS",
							MissionHelper.GetBossSpriteName(Boss.Current.type),
							JMFUtils.GM.BossHealth);

		missionInfoList.Add(new MissionInfo(MISSION_TYPE.BOSS, false));
	}
	#endregion

	#region UI
	/// <summary>
	/// Fills slot multiTargets[count] and advances count. It shows the slot, records its mode, sets
	/// the icon sprite and its uniform scale, writes the starting count, hides the completion mark,
	/// and toggles the Fonduechoco overlay. Callers must check count against MAX_COUNT first,
	/// because an index past the array end throws.
	/// </summary>
	public void SetTargetInfo(ref int count, string mode, string iconName, int targetCount, float iconSize, bool isCollectSinkerGame = false)
	{
		multiTargets[count].SetActive(true);
		targetMode.Add(mode);

		tk2dSprite 		icon	= multiTargets[count].transform.Find("Icon").GetComponent<tk2dSprite>();
		
		// An empty icon name hides the icon instead of setting a sprite.
		if( "" != iconName)
		{
			icon.SetSprite( iconName );
			icon.scale	= Vector3.one * iconSize;
			icon.gameObject.SetActive(true);
		}
		else
		{
			icon.gameObject.SetActive(false);
		}

		TMPro.TextMeshPro	text	= multiTargets[count].transform.Find("Count").GetComponent<TMPro.TextMeshPro>();
		text.text = targetCount.ToString();
		text.gameObject.SetActive(true);
	
		GameObject completeIcon = multiTargets[count].transform.Find("CompleteIcon").gameObject;
		// Reset here because slots are reused across rebuilds and may still show the mark from an
		// earlier level.
		completeIcon.SetActive(false);

		GameObject fonduechocoIcon = icon.transform.Find("Fonduechoco").gameObject;
		fonduechocoIcon.SetActive(isCollectSinkerGame);
		
		count++;
	}
	#endregion

	/// <summary>
	/// Records the boss mode and sets up slot 0's icon and the Progress child. It neither activates
	/// slot 0 nor uses a count, so it relies on the slot's existing state.
	/// </summary>
	public void SetBossInfo(string mode, string iconName, int targetCount)
	{
		targetMode.Add(mode);

		tk2dSprite icon  = multiTargets[0].transform.Find("Icon").GetComponent<tk2dSprite>();
		BossProgress progress = transform.Find("Progress").GetComponent<BossProgress>();
		progress.SetProgress();
		
		if( "" != iconName)
		{
			icon.SetSprite( iconName );
			icon.gameObject.SetActive(true);
		}
		else
		{
			Debugger.Assert(false, "Misson.cs iconName is empty");
			icon.gameObject.SetActive(false);
		}
	}

	public bool IsContainTarget(string itemName)
	{
		return targetMode.Contains(itemName);
	}

	/// <summary>
	/// Returns the world position of the slot's Icon child, or Vector3.zero when the slot has no
	/// Icon child.
	/// </summary>
	public Vector3 GetTargetPosition(string itemName)
	{
		Vector3 pos = Vector3.zero;
		GameObject target = null;
		target	= GetTargetObject(itemName);
		
		Transform icon = target.transform.Find("Icon");

		if (icon!=null)
			pos = icon.transform.position;

		return pos;
	}

	public tk2dSprite GetTargetIcon(string itemName)
	{
		GameObject	target	= null;
		target				= GetTargetObject(itemName);

		tk2dSprite	icon	= target.transform.Find("Icon").GetComponent<tk2dSprite>();

		return		icon;
	}

	/// <summary>
	/// Removes every handler this class can subscribe. Events with no subscribers are skipped by
	/// the null checks.
	/// </summary>
	public void DeleteEvent()
	{
		if (JMFRelay.OnChangeRemainShadeForDisplay != null)
			JMFRelay.OnChangeRemainShadeForDisplay -= OnChangeRemainShade;
		if (JMFRelay.OnChangeRemainCaramel != null)
			JMFRelay.OnChangeRemainCaramel -= OnChangeRemainCaramel;
		if (JMFRelay.OnChangeRemainCage != null)
			JMFRelay.OnChangeRemainCage -= OnChangeRemainCage;
		if (JMFRelay.OnChangeRemainSnow != null)
			JMFRelay.OnChangeRemainSnow -= OnChangeRemainFixedMultiBlocker;
		if (JMFRelay.OnChangeRemainIcing!= null)
			JMFRelay.OnChangeRemainIcing -= OnChangeRemainColorBlocker;
		if (JMFRelay.OnChangeRemainTimeBomb != null)
			JMFRelay.OnChangeRemainTimeBomb -= OnChangeRemainTimeBomb;
		if (JMFRelay.OnChangeRemainMystery != null)
			JMFRelay.OnChangeRemainMystery -= OnChangeRemainRandomChanger;
		if (JMFRelay.OnChangeRemainCake != null)
			JMFRelay.OnChangeRemainCake -= OnChangeRemainCake;
		if (JMFRelay.OnChangeRemainBurstCake != null)
			JMFRelay.OnChangeRemainBurstCake -= OnChangeRemainBurstCake;
		if (JMFRelay.OnChangeRemainChameleon != null)
			JMFRelay.OnChangeRemainChameleon -= OnChangeRemainChameleon;
		if (JMFRelay.OnCollectJewel != null)
			JMFRelay.OnCollectJewel -= OnCollectJewel;
		if (JMFRelay.OnCollectTreasureForDisplay != null)
			JMFRelay.OnCollectTreasureForDisplay -= OnCollectSinkerForDisplay;
		if (JMFRelay.OnCollectSpecialJewel != null)
			JMFRelay.OnCollectSpecialJewel -= OnCollectSpecialJewel;
		if (JMFRelay.OnCollectBlockerForDisplay != null)
			JMFRelay.OnCollectBlockerForDisplay -= OnCollectBlockerForDisplay;
		if (JMFRelay.OnChangeRemainPenguinForDisplay != null)
			JMFRelay.OnChangeRemainPenguinForDisplay -= OnChangeRemainClimberForDisplay;
		if (JMFRelay.OnChangeRemainCocoaMarshmallow != null)
			JMFRelay.OnChangeRemainCocoaMarshmallow -= OnChangeRemainCocoaMarshmallow;
		if (JMFRelay.OnChangeRemainTwotwo != null)
			JMFRelay.OnChangeRemainTwotwo -= OnChangeRemainTwotwo;
		if (JMFRelay.OnChangeRemainPie != null)
			JMFRelay.OnChangeRemainPie -= OnChangeRemainPie;
		if (JMFRelay.OnChangeRemainGold != null)
			JMFRelay.OnChangeRemainGold -= OnChangeRemainGold;
		if (JMFRelay.OnChangeRemainPuzzle != null)
			JMFRelay.OnChangeRemainPuzzle -= OnChangeRemainPuzzle;
	}

	/// <summary>
	/// The relay events are reached through the type, so handlers left on them would keep being
	/// called after this component is gone.
	/// </summary>
	void OnDestroy()
	{
		DeleteEvent();
	}

	#region OnTargetEvent

	/// <summary>
	/// Takes no count argument and reads the current under-layer count from the game manager
	/// instead.
	/// </summary>
	void OnChangeRemainShade()
	{
		SetMissionItem( MISSION_TYPE.UNDER_LAYER.ToString(), JMFUtils.GM.UnderLayerCount );
	}
	
	void OnChangeRemainCaramel(int caramelCount)
	{
		SetMissionItem( MISSION_TYPE.INCREASER.ToString(), caramelCount );
	}

	void OnCollectBlockerForDisplay(BLOCKER_TYPE type, int remainCount)
	{
		SetMissionItem( type.ToString(), remainCount );
	}

	void OnCollectSinkerForDisplay(SINKER_TYPE type, int remainCount)
	{
		SetMissionItem( type.ToString(), remainCount );
	}

	void OnChangeRemainCage(int cageCount)
	{
		SetMissionItem( MISSION_TYPE.CAGE.ToString(), cageCount );
	}

	void OnChangeRemainFixedMultiBlocker(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.FIXED_MULTI_BLOCKER.ToString(), remainCount );
	}

	void OnChangeRemainColorBlocker(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.COLOR_BLOCKER.ToString(), remainCount );
	}
	
	void OnChangeRemainTimeBomb(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.TIMEBOMB.ToString(), remainCount );
	}
	
	void OnChangeRemainRandomChanger(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.RANDOM_CHANGER.ToString(), remainCount );
	}

	void OnChangeRemainCake(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.BIG_BLOCKER.ToString(), remainCount );
	}
	
	void OnChangeRemainBurstCake(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.BIG_BURST_BLOCKER.ToString(), remainCount );
	}

	void OnChangeRemainChameleon(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.CHAMELEON.ToString(), remainCount );
	}

	void OnChangeRemainPie(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.MULTI_COLOR_BLOCKER.ToString(), remainCount );
	}

	void OnChangeRemainGold(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.HIDDEN_BLOCK.ToString(), remainCount );
	}

	void OnChangeRemainPuzzle(int remainCount)
	{
		SetMissionItem( "PUZZLE", remainCount );
	}	


	/// <summary>
	/// Rebuilds the "BLOCK_" mode string from the color index so the event reaches the slot created
	/// in UpdateMission.
	/// </summary>
	void OnCollectJewel(int index, int remainCount)
	{
		SetMissionItem( "BLOCK_" + (COLOR_TYPE)index, remainCount );
	}

	void OnCollectSpecialJewel(SJ_COMBINE_TYPE type, int remainCount)
	{
		SetMissionItem( "BOOSTER_" + type, remainCount );
	}

	void OnChangeRemainClimberForDisplay(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.CLIMBER.ToString(), remainCount );
	}

	void OnChangeBossHealth(int health, int matchColor)
	{
		SetMissionItem( MISSION_TYPE.BOSS.ToString(), health );
	}

	void OnChangeRemainCocoaMarshmallow(int remainCount)
	{
		SetMissionItem( MISSION_TYPE.MOVING_MOLE.ToString(), remainCount );
	}

	void OnChangeRemainTwotwo(int remainCount)
	{
	}
	

	/// <summary>
	/// Shared end point of the relay handlers. It finds the slot by mode and does nothing when no
	/// slot was created for that goal, for example when the slot cap cut it off.
	/// </summary>
	void SetMissionItem( string targetName, int remainCount )
	{
		GameObject	target	= null;
		target				= GetTargetObject(targetName);
		
		if( null == target)
			return;
		
		// Negative counts are clamped. Example: -2 shows "0" and takes the completed branch below.
		remainCount					= Mathf.Max(0, remainCount);
		TMPro.TextMeshPro textMesh	= target.transform.Find("Count").GetComponent<TMPro.TextMeshPro>();
		GameObject clearIcon		= target.transform.Find("CompleteIcon").gameObject;
		
		textMesh.text = remainCount.ToString();
		
		// Pulses both the number and the whole slot on every update, including updates that do not
		// change the count.
		AnimateGain( textMesh.gameObject );
		AnimateGain( target );

		if( remainCount <= 0 )
		{
			clearIcon.gameObject.SetActive( true );
			textMesh.gameObject.SetActive( false );
			
			AnimateGain( clearIcon.gameObject );
			
			// Every MissionInfo whose goal name equals this mode is marked, so duplicate entries
			// of one type are all cleared together.
			foreach( MissionInfo info in missionInfoList )
			{
				if( targetName == GetGoalName( info.missionType ) )
				{
					info.isCleared = true;
				}
			}
		}
	}

	#endregion

	/// <summary>
	/// Turns a MissionInfo type into the mode string its slot was stored under. Sinker slots were
	/// stored under SINKER_TYPE names and the multi-blocker slot under MULTI_BLOCKER_1. For any
	/// other type, a MissionInfo is matched only when its MISSION_TYPE name is exactly the stored
	/// mode.
	/// </summary>
	private static string GetGoalName(MISSION_TYPE type)
	{
		switch( type )
		{
		case MISSION_TYPE.SINKER1:			return SINKER_TYPE.SINKER_1.ToString();
		case MISSION_TYPE.SINKER2:			return SINKER_TYPE.SINKER_2.ToString();
		case MISSION_TYPE.SINKER3:			return SINKER_TYPE.SINKER_3.ToString();
		case MISSION_TYPE.SINKER4:			return SINKER_TYPE.SINKER_4.ToString();
		case MISSION_TYPE.SINKER5:			return SINKER_TYPE.SINKER_5.ToString();
		case MISSION_TYPE.MULTI_BLOCKER:	return BLOCKER_TYPE.MULTI_BLOCKER_1.ToString();
		default:							return type.ToString();
		}
	}

	#region get Target

	/// <summary>
	/// Returns null when the mode is unknown or its index lies past the end of multiTargets.
	/// </summary>
	GameObject GetTargetObject(string mode)
	{
		int index = GetTargetIndexByMode(mode);
		
		if (index == -1 ||index > multiTargets.Length - 1) return null;

		return multiTargets[index];
	}

	/// <summary>
	/// Linear search that returns the first matching index. If two slots share a mode, updates only
	/// ever reach the first one.
	/// </summary>
	int GetTargetIndexByMode(string mode)
	{
		for (int i = 0; i < targetMode.Count; i++)
		{
			if (targetMode[i] == mode)
				return i;
		}
		return -1;
	} 

	#endregion

	/// <summary>
	/// Returns true only when none of the listed goal flags is set. Puzzle, moving-mole and two-two
	/// levels are not checked here.
	/// </summary>
	bool IsBasicMode()
	{
		if( JMFUtils.GM.CurrentLevel.isClearUnderLayerGame )						return  false;
		if( JMFUtils.GM.CurrentLevel.isClearIncreaserGame )							return	false;
		if( JMFUtils.GM.CurrentLevel.isClearBlockerGame )							return	false;
		if( JMFUtils.GM.CurrentLevel.isClearCageGame )								return	false;
		if( JMFUtils.GM.CurrentLevel.isClearFixedMultiBlocker )						return	false;
		if( JMFUtils.GM.CurrentLevel.isClearColorMatchBlocker )						return	false;
		if( JMFUtils.GM.CurrentLevel.isClearMoveBombGame )							return	false;
		if( JMFUtils.GM.CurrentLevel.isClearRandomChangerGame )						return	false;
		if( JMFUtils.GM.CurrentLevel.isClearNormalBlockGame )						return	false;
		if( JMFUtils.GM.CurrentLevel.isCollectSinkerGame )							return	false;
		if( JMFUtils.GM.CurrentLevel.isCollectBoosterGame )							return	false;
		if( JMFUtils.GM.CurrentLevel.isClearClimberGame )							return	false;
		if( JMFUtils.GM.CurrentLevel.isBossGame )									return	false;
		if( JMFUtils.GM.CurrentLevel.isClearBigBlokcerGame )						return	false;
		if( JMFUtils.GM.CurrentLevel.isClearChameleonGame )							return	false;
		if( JMFUtils.GM.CurrentLevel.isClearMultiColorBlocker )						return	false;
		if( JMFUtils.GM.CurrentLevel.isClearHiddenPiece )							return	false;

		return	true;
	}

	#region Tweeners
	
	/// <summary>
	/// Scales the object up to 1.5 and back over two yoyo loops of 0.2 s each, 0.4 s in total.
	/// Completing any running tween with the same instance id first makes a fast series of updates
	/// snap back to normal scale instead of stacking growth.
	/// </summary>
	Tweener AnimateGain(GameObject go)
	{
		Debugger.Assert(null != go, "Mission.AnimateGain : go is null");

		HOTween.Complete( go.GetInstanceID() );
		
		TweenParms parms	= new TweenParms()
			.Prop("localScale", Vector3.one * 1.5f)
			.IntId(go.GetInstanceID())
			.Loops(2, LoopType.Yoyo)
			.Ease(EaseType.EaseInOutQuad);
		
		return	HOTween.To(go.transform, 0.2f, parms);
	} // AnimateGain(GameObject)

	#endregion
}

/// <summary>
/// Goal record kept in Mission.missionInfoList. isCleared is set by Mission.SetMissionItem when the
/// goal's count reaches zero.
/// </summary>
public class MissionInfo
{
	public MISSION_TYPE		missionType;
	public bool				isCleared;

	public bool				isNormalBlock = false;
	/// <summary>
	/// Stays -1 unless the record was created as a normal-block goal.
	/// </summary>
	public int				normalBlockIndex = -1;

	public MissionInfo(MISSION_TYPE _m, bool _isNormal)
	{
		missionType		= _m;
		isNormalBlock	= _isNormal;

		if( _isNormal)
		{
			normalBlockIndex = GetColorIndex( _m );
		}
	}

	/// <summary>
	/// Maps the six block colors to 0 through 5. Any other type returns 0, but it is only called
	/// for normal-block goals.
	/// </summary>
	int GetColorIndex(MISSION_TYPE _m)
	{
		switch(_m)
		{
		case MISSION_TYPE.BLOCK_RED: 		return 0;
		case MISSION_TYPE.BLOCK_YELLOW: 	return 1;
		case MISSION_TYPE.BLOCK_GREEN: 		return 2;
		case MISSION_TYPE.BLOCK_BLUE: 		return 3;
		case MISSION_TYPE.BLOCK_PURPLE: 	return 4;
		case MISSION_TYPE.BLOCK_ORANGE: 	return 5;
		default: return 0;
		}
	}
}
