/*
 * Blocker piece that decides when new blockers may spawn, driven by level blocker settings and
 * relay events. OnGameReady resets the counters. Each player move advances the interval while the
 * blocker count is below maxCount. Each stable board refreshes the spawn allowance and restarts
 * the interval if a spawn happened. CanSpawn checks those counters along with the level's spawn
 * columns.
 */
using Data.Sound;
using UnityEngine;

public class SpiralSnowPiece : BlockerPiece
{
	public bool HasCreatorSpiralPanel { get; set; }
	
	private bool spawned;
	private int interval;
	private int spawnableCount;
	
	public override BLOCKER_TYPE	Type { get { return BLOCKER_TYPE.DEFAULT_BLOCKER; } }
	public override int			AfterPieceIndex { get { return -1; } }
	
	/// <summary>
	/// Handlers are attached on enable and removed on disable, so a disabled instance stops
	/// counting moves.
	/// </summary>
	private void OnEnable()
	{
		JMFRelay.OnGameReady		+= OnGameReady;
		JMFRelay.OnPlayerMove		+= OnPlayerMove;
		JMFRelay.OnBoardStable		+= OnBoardStable;
	}

	private void OnDisable()
	{
		JMFRelay.OnGameReady		-= OnGameReady;
		JMFRelay.OnPlayerMove		-= OnPlayerMove;
		JMFRelay.OnBoardStable		-= OnBoardStable;
	}

	private void OnGameReady()
	{
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null)
			return;
		
		spawned = false;
		interval = 0;
		// A spawnCount of zero or less still allows one spawn per stable cycle.
		spawnableCount = Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[(int)Type].spawnCount);
	}

	private void OnPlayerMove()
	{
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null)
			return;

		if (Block.TotalCount_DefaultBlocker < JMFUtils.GM.CurrentLevel.blockerInfos[(int)Type].maxCount)
			interval++;
	}
	
	private void OnBoardStable()
	{
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null)
			return;

		spawnableCount = Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[(int)Type].spawnCount);
		if (spawned) {
			interval = 0;
			spawned = false;
		}
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		BMSoundHelper.Play("dounut_destroy");
		EffectManager.ins.CrushDefalutBlocker(gp.Position);
		
		return 0.2f;
	}

	public override bool CanSpawn(Point pt)
	{
		int index = (int)Type;

		if (JMFUtils.GM.CurrentLevel.blockerInfos == null)
			return false;

		if (!JMFUtils.GM.CurrentLevel.blockerInfos[index].enable)
			return false;

		if (interval < JMFUtils.GM.CurrentLevel.blockerInfos[index].interval)
			return false;
		
		// A maxCount of zero or less is treated as 1.
		if (Block.TotalCount_DefaultBlocker >= Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[index].maxCount))
			return false;

		// 스폰가능한 컬럼이 아니면 스폰할 수 없음
		if (!HasCreatorSpiralPanel) {
			// The blocker spawn columns fall back to the default spawn columns the first time they
			// are found null.
			if (JMFUtils.GM.CurrentLevel.blockerSpawnColumn == null)
				JMFUtils.GM.CurrentLevel.blockerSpawnColumn = JMFUtils.GM.CurrentLevel.defaultSpawnColumn;

			bool spawnable = false;
			JMF_DIRECTION dropDir = JMFUtils.GM[pt].dropDirection;
			foreach (int column in JMFUtils.GM.CurrentLevel.blockerSpawnColumn) {
				// With vertical drop the column is matched against X; for any other direction it
				// is matched against Y.
				if (dropDir == JMF_DIRECTION.UP || dropDir == JMF_DIRECTION.DOWN) {
					if (column == pt.X) {
						spawnable = true; break;
					}
				} else {
					if (column == pt.Y) {
						spawnable = true; break;
					}
				}
			}

			if (!spawnable) return false;
		}
		
		// Below minCount a spawn is always allowed, even when spawnableCount is used up, so the
		// count can go below zero until the next stable board resets it.
		if (Block.TotalCount_DefaultBlocker < Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos[index].minCount)) {
			spawnableCount--;
			spawned = true;
			return true;	
		}
		
		if (spawnableCount > 0) {
			spawnableCount--;
			spawned = true;
			return true;
		}
		
		return false;
	}
}
