/*
 * Decides whether this blocker piece may spawn at a board point, driven by relay events.
 * Game-ready resets the move counter and the per-turn quota. Each player move advances the counter
 * while the board is below the level maximum. Board-stable refills the quota and restarts the
 * counter after a spawn. CanSpawn checks these limits and the allowed lanes, and uses up quota
 * when it succeeds.
 */
using UnityEngine;

public class SugarCookiePiece : BlockerPiece
{
	private bool		spawned;
	private int			interval;
	private int			spawnableCount;
	
	public SugarCookiePiece ()
	{
	}
	
	public override BLOCKER_TYPE Type
	{
		get {
			return	BLOCKER_TYPE.CHANGER_TO_NORMALBLOCK;
		}
	}

	public override int AfterPieceIndex
	{
		get {
			return 0;
		}
	}

	void OnEnable()
	{
		JMFRelay.OnGameReady			+= OnGameReady;
		JMFRelay.OnPlayerMove			+= OnPlayerMove;
		JMFRelay.OnBoardStable			+= OnBoardStable;

	}

	void OnDisable()
	{
		JMFRelay.OnGameReady			-= OnGameReady;
		JMFRelay.OnPlayerMove			-= OnPlayerMove;
		JMFRelay.OnBoardStable			-= OnBoardStable;
	}

	void OnGameReady()
	{
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null)
			return;

		spawned = false;
		interval = 0;
		spawnableCount = Mathf.Max (1, JMFUtils.GM.CurrentLevel.blockerInfos [(int)Type].spawnCount);
	}

	void OnPlayerMove()
	{
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null)
			return;

		// Moves are counted only while fewer than maxCount of this blocker exist, so the interval
		// does not build up while the board is full.
		if (Block.TotalCount_changer_to_normalblock < JMFUtils.GM.CurrentLevel.blockerInfos [(int)Type].maxCount)
			interval++;
	}

	void OnBoardStable()
	{
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null)
			return;

		spawnableCount = Mathf.Max (1, JMFUtils.GM.CurrentLevel.blockerInfos [(int)Type].spawnCount);
		if (spawned == true)
		{
			interval = 0;
			spawned = false;
		}
	}

		public override float ShowDestroyEffect (GamePiece gp, PieceDefinition hitPD)
	{
		return 0.2f;
	}

	public override bool CanSpawn (Point pt)
	{
		int curType = (int)Type;
		
		if (JMFUtils.GM.CurrentLevel.blockerInfos == null)
			return false;
		if (JMFUtils.GM.CurrentLevel.blockerInfos [curType].enable == false)
			return false;
		if (interval < JMFUtils.GM.CurrentLevel.blockerInfos [curType].interval)
			return false;
		// maxCount is floored at 1, so a level value of 0 still allows one piece.
		if (Block.TotalCount_changer_to_normalblock >= Mathf.Max (1, JMFUtils.GM.CurrentLevel.blockerInfos [curType].maxCount))
			return false;
		
		//column's spawnCount limitations are applied if you specify spawnColumn
		if (JMFUtils.GM.CurrentLevel.blockerSpawnColumn == null)
			JMFUtils.GM.CurrentLevel.blockerSpawnColumn = JMFUtils.GM.CurrentLevel.defaultSpawnColumn;
		
		
		
		bool	spawnable = false;
		JMF_DIRECTION	dir = JMFUtils.GM [pt].dropDirection;
		
		// For UP or DOWN drop directions the listed values are matched against the column X; for
		// other directions they are matched against the row Y.
		foreach (int v in JMFUtils.GM.CurrentLevel.blockerSpawnColumn)
		{
			if (dir == JMF_DIRECTION.UP || dir == JMF_DIRECTION.DOWN)
			{
				if (v == pt.X)
				{
					spawnable = true;
					break;
				}
			} else {
				if (v == pt.Y)
				{
					spawnable = true;
					break;
				}
			}
		}
		
		if (spawnable == false)
			return false;
		
		// Below minCount a spawn is allowed even after the quota runs out, which can push
		// spawnableCount below zero. For example, with a quota of 1, two spawns below the minimum
		// leave it at -1.
		if (Block.TotalCount_changer_to_normalblock < Mathf.Max(1, JMFUtils.GM.CurrentLevel.blockerInfos [curType].minCount))
		{
			spawnableCount--;
			spawned = true;
			return true;
		} else if (spawnableCount > 0) {
			spawnableCount--;
			spawned = true;
			return true;
		}
		
		return false;
	}
}
