/*
 * Base of the collectibles (sinkers) that drop out at the level's goal cells. A kind tells which
 * sinker it is and whether more of it are still wanted; new ones come in at the spawn points of
 * the treasure columns while the level lets them and fewer than its maximum are on the board.
 */
using System;
using UnityEngine;

public abstract class TreasurePiece : PieceDefinition
{
	public abstract SINKER_TYPE Type { get; }

	/// <summary>
	/// Whether the level still wants more of this sinker than are collected and on the board.
	/// </summary>
	public abstract bool CanSpawn();

	public override bool CanSpawn(Point pt)
	{
		Data.Level level = GM.CurrentLevel;
		if (!level.sinkerEnable || !CanSpawn()) {
			return false;
		}
		int onBoard = Block.TotalCount_Sinker1 + Block.TotalCount_Sinker2 + Block.TotalCount_Sinker3 + Block.TotalCount_Sinker4 + Block.TotalCount_Sinker5;
		if (onBoard >= Mathf.Max(1, level.sinkerMaxOnScreen)) {
			return false;
		}
		JMF_DIRECTION dropDir = GM[pt].dropDirection;
		int line = (dropDir == JMF_DIRECTION.UP || dropDir == JMF_DIRECTION.DOWN) ? pt.X : pt.Y;
		return Array.IndexOf(level.treasureSpawnColumn ?? level.defaultSpawnColumn, line) >= 0;
	}
}
