/*
 * Spawnable multi-layer blocker whose spawning follows the level's blockerInfos entry for its
 * type. Relay events keep the counters: OnGameReady resets them, OnPlayerMove counts moves while
 * TotalCount_MultiBlocker is below maxCount, and OnBoardStable refills the per-settle allowance
 * and restarts the interval after a spawn. CanSpawn checks enable, interval, spawn line, board cap
 * and allowance in that order.
 */
using UnityEngine;

public class Jollyfish2Piece : BlockerPiece
{
	bool spawned = false;
	int interval = 0;
	int spawnableCount = 0;
	public override BLOCKER_TYPE Type
	{
		get 
		{
			return BLOCKER_TYPE.MULTI_BLOCKER_1;
		}
	}
	public override int AfterPieceIndex
	{
		get
		{
			return (int)PIECES.MULTI_BLOCKER_1;
		}
	}
	private void OnEnable()
	{
		JMFRelay.OnGameReady += this.OnGameReady;
		JMFRelay.OnPlayerMove += this.OnPlayerMove;
		JMFRelay.OnBoardStable += this.OnBoardStable;
	}
	private void OnDisable()
	{
		JMFRelay.OnGameReady -= this.OnGameReady;
		JMFRelay.OnPlayerMove -= this.OnPlayerMove;
		JMFRelay.OnBoardStable -= this.OnBoardStable;
	}
	private void OnGameReady()
	{
		// Levels without blockerInfos leave every counter untouched, and CanSpawn then refuses.
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null) return;
		spawned = false;
		interval = 0;
		spawnableCount = Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[(int)Type].spawnCount);
	}
	private void OnPlayerMove()
	{
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null) return;
		if (Block.TotalCount_MultiBlocker < JMFUtils.GM.CurrentLevel.blockerInfos[(int)Type].maxCount)
		{
			interval++;
		}
	}
	private void OnBoardStable()
	{
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null) return;
		spawnableCount = Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[(int)Type].spawnCount);

		if (spawned)
		{
			interval = 0;
			spawned = false;
		}
	}
	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		BMSoundHelper.Play("spiralsnow_destroy");
		// Passes 1 to the crush effect where JollyfishPiece passes 0.
		EffectManager.ins.CrushMultiBlocker(gp.Position, 1);
		return 0.2f;
	}

	public override bool CanSpawn(Point pt)
	{
		int index = (int)Type;
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null) return false;
		if (JMFUtils.GM.CurrentLevel.blockerInfos[index].enable == false) return false;
		if (interval < JMFUtils.GM.CurrentLevel.blockerInfos[index].interval) return false;
		// Without its own spawn list the level falls back to defaultSpawnColumn, writing it into
		// the level data.
		if (JMFUtils.GM.CurrentLevel.blockerSpawnColumn == null) JMFUtils.GM.CurrentLevel.blockerSpawnColumn = JMFUtils.GM.CurrentLevel.defaultSpawnColumn;

		bool onSpawnLine = false;

		// The cell's drop direction decides the axis: vertical drops match X against the list,
		// sideways drops match Y; for example, dropping DOWN at (3,0) matches entry 3.
		JMF_DIRECTION dir = JMFUtils.GM[pt].dropDirection;
		for (int i = 0; i < JMFUtils.GM.CurrentLevel.blockerSpawnColumn.Length; i++)
		{
			if( dir == JMF_DIRECTION.UP || dir == JMF_DIRECTION.DOWN ) {
				if (JMFUtils.GM.CurrentLevel.blockerSpawnColumn[i] == pt.X) {
					onSpawnLine = true;
					break;
				}
			} else {
				if (JMFUtils.GM.CurrentLevel.blockerSpawnColumn[i] == pt.Y) {
					onSpawnLine = true;
					break;
				}
			}
		}

		if (onSpawnLine == false) return false;
		if (Block.TotalCount_MultiBlocker >= Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[index].maxCount)) return false;
		if (spawnableCount > 0)
		{
			spawnableCount--;
			spawned = true;
			return true;
		}
		return false;
	}
}
