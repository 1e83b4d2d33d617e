/*
 * Treasure piece for SINKER_5 whose spawning stops once the level's target is reached.
 */
using UnityEngine;

public class Collect05Piece : TreasurePiece
{
	public override SINKER_TYPE Type
	{
		get 
		{
			return SINKER_TYPE.SINKER_5;
		}
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return effectTime;
	}

	public override bool CanSpawn()
	{
		int index = (int)Type;
		// Counts collected plus on-board pieces; with target 3, two collected and one on board
		// already block spawning.
		if (GM.TreasureCounts[index] + Block.TotalCount_Sinker5 >= JMFUtils.GM.CurrentLevel.sinkers[index]) return false;
		return true;
	}
}
