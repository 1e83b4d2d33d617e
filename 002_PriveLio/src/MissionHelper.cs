/*
 * Maps blocker, sinker, normal block, booster and boss values, and color indices, to sprite name
 * strings for mission goal displays. It also lays out a row of mission objects centered on the
 * origin. Each switch-based lookup with no matching case fires a debug assert and returns an empty
 * string. The booster lookup calls GetStringColor to build colored names.
 */
using UnityEngine;

public static class MissionHelper
{
	public static string GetBlockerSpriteName(BLOCKER_TYPE type)
	{
		// Stays empty when no case matches, so after the assert the caller receives an empty
		// sprite name.
		string sprite = string.Empty;
		switch (type)
		{
		case BLOCKER_TYPE.DEFAULT_BLOCKER:
			sprite = "default_blocker";
			break;
		case BLOCKER_TYPE.MULTI_BLOCKER_1:
			sprite = "multi_blocker_1";
			break;
		case BLOCKER_TYPE.INCREASER_HOLDER:
			sprite = "increaser_holder";
			break;
		case BLOCKER_TYPE.CHANGER_TO_NORMALBLOCK:
			sprite = "changer_to_normalblock";
			break;
		default:
			PriveLio.Diagnostics.Debugger.Assert(false, "MissionHelper.GetBlockerSpriteName : BLOCKER_TYPE is " + type);
			break;
		}

		return sprite;
	}

	public static string GetSinkerSpriteName(SINKER_TYPE type)
	{
		// No table is kept here: the sprite name is the enum member's name in lowercase, so
		// renaming a SINKER_TYPE member also changes which sprite is looked up.
		return type.ToString().ToLower();
	}

	public static string GetNormalBlockSpriteName(int index)
	{
		string sprite = string.Empty;

		// Indices 0 to 5 follow the same color order as GetStringColor; index 6 has a color there
		// but no block sprite here.
		switch (index)
		{
		case 0:
			sprite = "block_red";
			break;
		case 1:
			sprite = "block_yellow";
			break;
		case 2:
			sprite = "block_green";
			break;
		case 3:
			sprite = "block_blue";
			break;
		case 4:
			sprite = "block_purple";
			break;
		case 5:
			sprite = "block_orange";
			break;
		default:
			PriveLio.Diagnostics.Debugger.Assert(false, "MissionHelper.GetJewelSpriteName : index is " + index);
			break;
		}

		return sprite;
	}

	public static string GetBoosterSpriteName(SJ_COMBINE_TYPE type, PieceDefinition pd = null, int colorIndex = -1)
	{
		string sprite = string.Empty;

		switch (type)
		{
		case SJ_COMBINE_TYPE.LINE:
			// With no piece definition a generic goal icon is used. Otherwise the prefix comes
			// from whether the piece is a HorizontalPiece and the suffix from colorIndex, e.g. a
			// HorizontalPiece with colorIndex 3 gives "h_blue".
			if (pd == null)
				sprite = "icon_goal_l";
			else if (pd is HorizontalPiece)
				sprite = "h_" + GetStringColor(colorIndex);
			else
				sprite = "v_" + GetStringColor(colorIndex);
			break;
		case SJ_COMBINE_TYPE.LINES:
			sprite = "icon_goal_l2";
			break;
		case SJ_COMBINE_TYPE.LINE_BOMB:
			sprite = "icon_goal_dia_l";
			break;
		case SJ_COMBINE_TYPE.LINE_RAINBOW:
			sprite = "icon_goal_l_rb";
			break;
		case SJ_COMBINE_TYPE.BOMB:
			// A negative colorIndex, including the default -1, selects the uncolored goal icon;
			// colorIndex 2 gives "bomb_green".
			if (colorIndex >= 0)
				sprite = "bomb_" + GetStringColor(colorIndex);
			else
				sprite = "icon_goal_dia";
			break;
		case SJ_COMBINE_TYPE.BOMBS:
			sprite = "icon_goal_dia2";
			break;
		case SJ_COMBINE_TYPE.BOMB_RAINBOW:
			sprite = "icon_goal_dia_rb";
			break;
		case SJ_COMBINE_TYPE.RAINBOW:
			sprite = "block_rainbow";
			break;
		case SJ_COMBINE_TYPE.RAINBOWS:
			sprite = "icon_goal_rb_rb";
			break;
		case SJ_COMBINE_TYPE.X:
			// Same rule as BOMB: -1 gives the goal icon and 0 gives "x_red".
			if (colorIndex >= 0)
				sprite = "x_" + GetStringColor(colorIndex);
			else
				sprite = "icon_goal_x";
			break;
		case SJ_COMBINE_TYPE.LINE_X:
			sprite = "icon_goal_l_x";
			break;
		case SJ_COMBINE_TYPE.BOMB_X:
			sprite = "icon_goal_dia_x";
			break;
		case SJ_COMBINE_TYPE.RAINBOW_X:
			sprite = "icon_goal_x_rb";
			break;
		case SJ_COMBINE_TYPE.XX:
			sprite = "icon_goal_x2";
			break;
		default:
			PriveLio.Diagnostics.Debugger.Assert(false, "MissionHelper.GetSpecialJewelSpriteName : SJ_COMBINE_TYPE is " + type);
			break;
		}

		return sprite;
	}

	public static string GetStringColor(int colorIndex)
	{
		string strColor = string.Empty;
		// Used by GetBoosterSpriteName for color suffixes; an unknown index asserts and returns an
		// empty string, so only the prefix would remain in the booster name.
		switch (colorIndex)
		{
		case 0:
			strColor = "red";
			break;
		case 1:
			strColor = "yellow";
			break;
		case 2:
			strColor = "green";
			break;
		case 3:
			strColor = "blue";
			break;
		case 4:
			strColor = "purple";
			break;
		case 5:
			strColor = "orange";
			break;
		case 6:
			strColor = "skyblue";
			break;
		default:
			PriveLio.Diagnostics.Debugger.Assert(false, "MissionHelper.GetStringColor : colorIndex is " + colorIndex);
			break;
		}
		return strColor;
	}

	public static string GetBossSpriteName(BOSS_TYPE type)
	{
		string sprite = string.Empty;
		switch (type)
		{
		case BOSS_TYPE.BOSS1:
			sprite = "img_goal_boss_green";
			break;
		case BOSS_TYPE.BOSS2:
			sprite = "img_goal_boss_orange";
			break;
		case BOSS_TYPE.BOSS3:
			sprite = "img_goal_boss_red";
			break;
		case BOSS_TYPE.BOSS4:
			sprite = "img_goal_boss_purple";
			break;
		case BOSS_TYPE.BOSS5:
			sprite = "img_goal_boss_blue";
			break;
		case BOSS_TYPE.BOSS6:
			sprite = "img_goal_boss_yellow";
			break;
		case BOSS_TYPE.TREASURE:
			sprite = "img_goal_boss_middle";
			break;
		default:
			PriveLio.Diagnostics.Debugger.Assert(false, "MissionHelper.GetBossSpriteName : BOSS_TYPE is " + type);
			break;
		}

		return sprite;
	}

	// 미션들을 중앙 정렬해서 포지션 지정.. 글씨 이미지 총 너비를 interval 기준으로 한다.
	public static void SetMissionPosition(GameObject[] missions, int missionCount, float interval)
	{
		// The first position is shifted left by half the span of missionCount items so the row is
		// centered on x = 0, e.g. 3 missions with interval 100 sit at -100, 0 and 100.
		Vector3 pos = new Vector3(-interval * 0.5f * (missionCount - 1), 0, 0);
		for (int i = 0, size = missions.Length; i < size; ++i)
		{
			// Slots beyond missionCount are hidden, so one fixed array can show any count up to
			// its length.
			if (i < missionCount)
			{
				missions[i].transform.localPosition = pos;
				missions[i].SetActive(true);
				pos.x += interval;
			}
			else
			{
				missions[i].SetActive(false);
			}
		}
	}
}
