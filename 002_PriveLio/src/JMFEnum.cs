/*
 * Enumerations of the play core that CommonEnum.cs lacks. JMF_DIRECTION runs round the compass
 * from UP, so odd values are the four sides and even ones the corners between them: the 2x2 match
 * walks three steps round a cell from a side to find its square.
 */

public enum JMF_DIRECTION
{
	NONE,
	UP,
	UPRIGHT,
	RIGHT,
	DOWNRIGHT,
	DOWN,
	DOWNLEFT,
	LEFT,
	UPLEFT
}

/// <summary>
/// Indexes level.blockers and level.blockerInfos, so exactly these four in this order.
/// </summary>
public enum BLOCKER_TYPE
{
	DEFAULT_BLOCKER,
	MULTI_BLOCKER_1,
	INCREASER_HOLDER,
	CHANGER_TO_NORMALBLOCK
}

public enum BOSS_TYPE
{
	NONE,
	BOSS1,
	BOSS2,
	BOSS3,
	BOSS4,
	BOSS5,
	BOSS6,
	TREASURE
}

public enum BOSS_ATTACK_TYPE
{
	LINE_BOMB,
	DOUNUT,
	CAGE,
	PANCAKE_1,
	PANCAKE_2,
	PANCAKE_3,
	PANCAKE_4,
	PANCAKE_5,
	PANCAKE_6,
	MYSTERY_HAT,
	MOVE_BOMB
}

public enum BURST_CAKE_TYPE
{
	A,
	B,
	C,
	D
}
