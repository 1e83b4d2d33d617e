/*
 * Shared enumerations for the match-3 game: items and rewards, popup results, pieces and panels,
 * missions, directions, game and pump states, colors, locales, store items and tile flags. System
 * is imported only for the Flags attribute. Most enums number their members implicitly from 0 in
 * declaration order, so inserting or reordering a member shifts every later value, including any
 * value persisted as a number. Several enums share member names but number them differently, so
 * casting a value from one enum to another does not keep its name.
 */
using System;

/// <summary>
/// NONE takes 0, so HAMMER is 1 here but 0 in REWARD_ITEM_TYPE. Every shared item name differs by
/// one between the two enums.
/// </summary>
public enum GAME_ITEM
{
	NONE,
	HAMMER,
	HONEY_BRUSH,
	HONEY_STICK,
	MAGIC_WAND,
	CHANGE_LOLLIPOP,
	MYSTIC_POWDER
}

public enum FAIL_REASON
{
	NONE,
	SCORE,
	SHADED,
	CARAMEL,
	JEWEL,
	ICECREAM,
	SPECIAL_JEWEL,
	PENGUIN,
	BOSS
}

public enum REWARD_ITEM_TYPE
{
	HAMMER,
	HONEY_BRUSH,
	HONEY_STICK,
	MAGIC_WAND,
	CHANGE_LOLLIPOP,
	MYSTIC_POWDER,
	RAINBOW,
	EXTRA_MOVE,
	BOMB_LOLLIPOP,
	COIN
}

/// <summary>
/// Each popup result enum below puts CLOSE or RESUME first, as value 0, which is also what
/// default() yields for it.
/// </summary>
public enum FAIL_RESULT
{
	CLOSE,
	REPLAY
}
public enum CLEAR_RESULT
{
	CLOSE,
	NEXT_LEVEL,
	REPLAY
}

public enum READY_RESULT
{
	CLOSE,
	PLAY
}
public enum PAUSE_RESULT
{
	RESUME,
	RESTART,
	QUIT
}

public enum CONTINUE_RESULT
{
	CLOSE,
	CONTINUE
}

/// <summary>
/// Numbered implicitly from NONE = 0, so NORMAL is 1 here while PIECES fixes NORMAL at 0. Values of
/// the two enums do not match by number.
/// </summary>
public enum PIECETYPE
{
	NONE,
	NORMAL,
	HORIZONTAL,
	VERTICAL,
	BOMB,
	DESTORY_ALL,
	SINKER_1,
	SINKER_2,
	MOVEBOMB,
	DEFAULT_BLOCKER,
	CLIMBER,
	RANDOM_CHANGER,
	CHAMELEON,
	X,
	SINKER_3,
	MULTI_BLOCKER_1,
	BONUS_BOMB,
	BONUS_X,
	SINKER_4,
	SINKER_5,
	MULTI_BLOCKER_2,
	INCREASER_HOLDER,
	CHANGER_TO_NORMALBLOCK,
	DOUBLE_LIFE,
	HIDDEN_BLOCK,
	BOSS,
	MOVING_MOLE,
	TWOTWO,
	BOOSTER_EFFECT_ABSORBER,
}

/// <summary>
/// Values are pinned from 0 to 5, so reordering these lines does not change them.
/// </summary>
public enum DIRECTION
{
	NONE = 0,
	UP = 1,
	DOWN = 2,
	LEFT = 3,
	RIGHT = 4,
	RANDOM = 5
}

public enum BoardDirection
{
	Top,
	Bottom,
	Left,
	Right,
	BottomRight,
	BottomLeft,
	TopLeft,
	TopRight
}

public enum LINE_EFFECT_TYPE
{
	NORMAL,
	BIG,
	SMALL
}

/// <summary>
/// Every value is explicit and the run from 0 to 36 has no gaps. Reordering lines keeps the
/// numbers, but a new member needs an unused number.
/// </summary>
public enum PIECES
{
	NORMAL = 0,
	HORIZONTAL = 1,
	VERTICAL = 2,
	BOMB = 3,
	DESTROY_ALL = 4,
	X = 5,
	TWOTWO = 6,
	MOVING_MOLE = 7,
	SINKER_1 = 8,
	SINKER_2 = 9,
	SINKER_3 = 10,
	SINKER_4 = 11,
	SINKER_5 = 12,
	SINKER_6 = 13,
	MOVEBOMB = 14,
	DEFAULT_BLOCKER = 15,
	BOOSTER_EFFECT_ABSORBER_1 = 16,
	BOOSTER_EFFECT_ABSORBER_2 = 17,
	BOOSTER_EFFECT_ABSORBER_3 = 18,
	CLIMBER = 19,
	RANDOM_CHANGER = 20,
	CHAMELEON = 21,
	BOSS_ATTACKER = 22,
	BOMB_GIVER = 23,
	BOMB_JUMPER = 24,
	MISSION_NORMAL_BLOCK = 25,
	MULTI_BLOCKER_1 = 26,
	MULTI_BLOCKER_2 = 27,
	INCREASER_HOLDER = 28,
	CHANGER_TO_NORMALBLOCK = 29,
	DOUBLE_LIFE = 30,
	BOSS_4 = 31,
	UNDESTROYABLE_BLOCKER = 32,
	OPENER = 33,
	HIDDEN_BLOCK = 34,
	BONUS_BOMB = 35,
	BONUS_X = 36
}


public enum PANELS
{
	BASIC_PANEL,
	INVISIBLE_PANEL,
	INVISIBLE_OBSTACLE_PANEL,
	BASIC_BLOCK_CREATOR_PANEL,
	SPECIFIC_BLOCK_CREATOR_PANEL,
	COVERED_BLOCKER,
	FIXED_MULTI_BLOCKER,
	INCREASER,
	LOCK,
	CAGE,
	INCREASER_CREATOR,
	BOSS_PANEL,
	MOVEBOMB_CREATOR,
	BLOCKER_CREATOR,
	SINKER_CREATOR,
	BLOCKER_N_MOVEBOMB_CREATOR,
	SINKER_N_MOVEBOMB_CREATOR,
	SINKER_N_BLOCKER_CREATOR,
	BIG_BLOCKER_A,
	BIG_BLOCKER_B,
	BIG_BLOCKER_C,
	BIG_BLOCKER_D,
	BIG_BURST_BLOCKER_A,
	BIG_BURST_BLOCKER_B,
	BIG_BURST_BLOCKER_C,
	BIG_BURST_BLOCKER_D,
	COLOR_MATCH_BLOCKER,
	COLOR_CHANGER,
	FIVE_COLOR_BLOCKER,
	SIX_COLOR_BLOCKER,
	BLOCK_SPREADER_AFTER_4_MATCH,
	POSITION_SWITCHER,
	FIXED_BLOCK_CREATOR,
	MULTI_BLOCKER_DISPENSER,
	DOUBLE_LIFE_PANEL,
	COLOR_BLOCK_COLLECTOR,
	LOCKED_OPENER,
	FIXED_BOOSTER_AFFECTED_BLOCKER,
	HIDDEN_BLOCKER,
	WITCH,
	BOSS_1,
	BOSS_2,
	BOSS_3,
	BOSS_4,
	BOSS_5,
	BOSS_6,
	OPENER_CREATOR,
	OPENER_N_SINKER_CREATOR,
	OPENER_N_BLOCKER_CREATOR,
	OPENER_N_MOVEBOMB_CREATOR,
	BOOSTER_EFFECT_ABSORBER_CREATOR,
	BOOSTER_EFFECT_ABSORBER_N_SINKER_CREATOR,
	BOOSTER_EFFECT_ABSORBER_N_MOVEBOMB_CREATOR,
	BOOSTER_EFFECT_ABSORBER_N_OPENER_CREATOR,
	BLOCK_SPREADER_AFTER_3_MATCH,
	UPPER_SAME_COLOR_BLOCK_ABSORB_N_CHANGER,
	PORTAL_UP,
	PORTAL_DOWN
}

public enum PORTAL_TYPE
{
	NONE,
	IN,
	OUT
}

/// <summary>
/// NONE is 0 and DEFAULT_PANEL is pinned to 1, so BASIC_PANEL follows as 2, while PANELS gives it
/// 0. Blank lines do not affect the numbering.
/// </summary>
public enum PANELTYPE
{
	NONE,
	DEFAULT_PANEL = 1,
	BASIC_PANEL,
	INVISIBLE_PANEL,

	COVERED_BLOCKER,
	LOCK,
	FIXED_MULTI_BLOCKER,

	PORTAL_UP,
	PORTAL_DOWN,

	INCREASER,
	CAGE,

	INCREASER_CREATOR,
	BOSS_PANEL,

	MOVEBOMB_CREATOR,
	BLOCKER_CREATOR,
	SINKER_CREATOR,
	BLOCKER_N_MOVEBOMB_CREATOR,
	SINKER_N_MOVEBOMB_CREATOR,
	SINKER_N_BLOCKER_CREATOR,
	CREATOR,
	BIG_BLOCKER_A,
	BIG_BLOCKER_B,
	BIG_BLOCKER_C,
	BIG_BLOCKER_D,
	INVISIBLE_OBSTACLE_PANEL,
	COLOR_MATCH_BLOCKER,
	COLOR_CHANGER,
	FIVE_COLOR_BLOCKER,
	SIX_COLOR_BLOCKER,
	BLOCK_SPREADER_AFTER_4_MATCH,
	POSITION_SWITCHER,
	SPECIFIC_BLOCK_CREATOR_PANEL,
	FIXED_BLOCK_CREATOR,
	MULTI_BLOCKER_DISPENSER,
	DOUBLE_LIFE_PANEL,
	COLOR_BLOCK_COLLECTOR,
	HIDDEN_BLOCK_COVER,

	UPPER_SAME_COLOR_BLOCK_ABSORB_N_CHANGER,

	BOSS_WITCH,
	BOSS_1,
	BOSS_2,
	BOSS_3,
	BOSS_4,
	BOSS_5,
	BOSS_6,

	BIG_BURST_BLOCKER_A,
	BIG_BURST_BLOCKER_B,
	BIG_BURST_BLOCKER_C,
	BIG_BURST_BLOCKER_D
}

/// <summary>
/// MAX_COUNT follows the six sinkers and equals 6. It counts them and is not a sinker itself.
/// </summary>
public enum SINKER_TYPE
{
	SINKER_1,
	SINKER_2,
	SINKER_3,
	SINKER_4,
	SINKER_5,
	SINKER_6,
	MAX_COUNT
}

/// <summary>
/// BLOCK_RED to BLOCK_ORANGE (12 to 17) follow COLOR_TYPE order, so each equals 12 plus the color
/// value. BOOSTER_LINE to BOOSTER_XX (23 to 36) follow SJ_COMBINE_TYPE order, for example
/// BOOSTER_BOMB_X 34 = 23 + BOMB_X 11.
/// </summary>
public enum MISSION_TYPE
{
	NONE,
	UNDER_LAYER = 1,
	INCREASER = 2,
	DEFAULT_BLOCKER = 3,
	MULTI_BLOCKER = 4,
	INCREASER_HOLDER = 5,
	CHANGER_TO_NORMALBLOCK = 6,
	CAGE = 7,
	FIXED_MULTI_BLOCKER = 8,
	COLOR_BLOCKER = 9,
	TIMEBOMB = 10,
	RANDOM_CHANGER = 11,
	BLOCK_RED = 12,
	BLOCK_YELLOW = 13,
	BLOCK_GREEN = 14,
	BLOCK_BLUE = 15,
	BLOCK_PURPLE = 16,
	BLOCK_ORANGE = 17,
	SINKER1 = 18,
	SINKER2 = 19,
	SINKER3 = 20,
	SINKER4 = 21,
	SINKER5 = 22,
	BOOSTER_LINE = 23,
	BOOSTER_LINES = 24,
	BOOSTER_LINE_BOMB = 25,
	BOOSTER_LINE_RAINBOW = 26,
	BOOSTER_BOMB = 27,
	BOOSTER_BOMBS = 28,
	BOOSTER_BOMB_RAINBOW = 29,
	BOOSTER_RAINBOW = 30,
	BOOSTER_RAINBOWS = 31,
	BOOSTER_X = 32,
	BOOSTER_LINE_X = 33,
	BOOSTER_BOMB_X = 34,
	BOOSTER_RAINBOW_X = 35,
	BOOSTER_XX = 36,
	CLIMBER = 37,
	BOSS = 38,
	BIG_BURST_BLOCKER = 39,
	BIG_BLOCKER = 40,
	CHAMELEON = 41,
	MULTI_COLOR_BLOCKER = 42,
	HIDDEN_BLOCK = 43,
	PUZZLE = 44,
	MOVING_MOLE = 45
}

public enum STRETCH_SIDE
{
	VIRTICAL,
	HORIZONTAL,
	BOTH
}

public enum RECYCLE_STATE
{
	ABANDONED,
	PREPARED,
	OCCUPIED
}

public enum PUMP_STATE
{
	IDLE,
	WAIT,
	SHUFFLE,
	DROP,
	MATCH,
	PIE,
	TIMEBOMB,
	CARAMEL,
	CONVEYOR,
	CHAMELEON,
	PENGUIN_JUMP,
	PENGUIN_SPAWN,
	CLEAR,
	FAIL,
	COLORCHANGER,
	SWITCH,
	GLAZER,
	JAMJAR,
	COOKIECUTTER,
	PUZZLE,
	BOSS,
	SPECIAL_OFFER
}

/// <summary>
/// Only NONE is pinned. The rest count on from it, so NO_MORE_TO_MATCH is 6.
/// </summary>
public enum GAMEOVER_REASON
{
	NONE = 0,
	RESTART,
	QUIT,
	MOVE,
	PENGUIN,
	TIMEBOMB,
	NO_MORE_TO_MATCH,
}

public enum COLOR_TYPE
{
	RED,
	YELLOW,
	GREEN,
	BLUE,
	PURPLE,
	ORANGE
}

public enum COLORPIE_TYPE
{
	FIVE,
	SIX
}

public enum WORD_TYPE
{
	GOOD,
	GREAT,
	FANTASTIC,
	PERFECT,
	AWESOME,
	CRAZY,
	SHUFFLE,
	BONUS
}

public enum SHADE
{
	BACK_LAYER_1,
	BACK_LAYER_2,
	BACK_LAYER_3
}

public enum START_ITEM
{
	RAINBOW,
	MOVE,
	BOMB
}

/// <summary>
/// MAX_COUNT is 14, the number of combination values declared before it.
/// </summary>
public enum SJ_COMBINE_TYPE
{
	LINE,
	LINES,
	LINE_BOMB,
	LINE_RAINBOW,
	BOMB,
	BOMBS,
	BOMB_RAINBOW,
	RAINBOW,
	RAINBOWS,
	X,
	LINE_X,
	BOMB_X,
	RAINBOW_X,
	XX,
	MAX_COUNT
}

public enum PANEL_TYPE
{
	NONE,
	RATE,
	SHARE
}

public enum JMF_GAMESTATE
{
	PENDING,
	PLAY,
	PAUSE,
	SHUFFLE,
	FINAL,
	BONUS,
	OVER
}

public enum JMF_DIFFICULT
{
	EASY,
	NORMAL,
	HARD,
}

/// <summary>
/// MAX is 4, the number of entries declared before it.
/// </summary>
public enum CAKE_TYPE
{
	C,
	D,
	B,
	A,
	MAX
}

public enum LEVEL_TYPE
{
	BIGBOSS,
	COCOA,
	GOLDENCANDY,
	GOLDENTICKET,
	MUG,
	NORMAL,
	CHOCO
}

public enum ETC
{
	SINKER_GOAL,
	CLIMBER_CREATOR
}

/// <summary>
/// MAX_LOCALE is 5, the number of locales before it, and not a locale itself.
/// </summary>
public enum LocaleType
{
	EN,
	SE,
	DK,
	NO,
	DE,
	MAX_LOCALE
}

/// <summary>
/// Members begin with an underscore because a C# identifier cannot start with a digit. NONE is 0,
/// so _35COINS is 1.
/// </summary>
public enum STOREITEM
{
	NONE,
	_35COINS,
	_190COINS,
	_385COINS,
	_810COINS,
	_2065COINS,
	_4375COINS,
	_ADSFREE,
	_HONEYSPACK,
	_JENNYSPACK,
	_LOLLYPOLLYPACK
}

/// <summary>
/// The flags use bits 24 to 26 and leave the low 24 bits unused. FlipX | Rot90 = 16777216 +
/// 67108864 = 83886080, and ToString lists both names.
/// </summary>
[Flags]
public enum tk2dTileFlags
{
	None = 0,
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26
}
