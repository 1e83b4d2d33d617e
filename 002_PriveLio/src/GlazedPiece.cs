/*
 * Donut piece spawned in the level's configured columns after a number of player moves. Relay
 * events drive a counter cycle: OnGameReady resets it, OnPlayerMove advances the move count while
 * TotalCount_DoubleLife is below doubleLifeMaxNumber, and IsChanceOfSpawn grants spawns once
 * doubleLifeGenerateInterval is reached. OnBoardStable refills the per-settle allowance and, if a
 * spawn happened, restarts the move count.
 */
using UnityEngine;

public class GlazedPiece : PieceDefinition
{
	/// <summary>
	/// Set by IsChanceOfSpawn and consumed by OnBoardStable to restart the interval.
	/// </summary>
	bool spawned = false;
	int moveForGlazer = 0;
	/// <summary>
	/// Spawns still allowed above the minimum count before the board next settles; refilled to at
	/// least 1.
	/// </summary>
	int spawnableCount = 0;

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
		spawned = false;
		moveForGlazer = 0;
		spawnableCount = Mathf.Max(1, GM.CurrentLevel.doubleLifeGenerateCount);
	}
	private void OnPlayerMove()
	{
		if (Block.TotalCount_DoubleLife < JMFUtils.GM.CurrentLevel.doubleLifeMaxNumber)
		{
			moveForGlazer++;
		}
	}
	private void OnBoardStable()
	{
		spawnableCount = Mathf.Max(1, GM.CurrentLevel.doubleLifeGenerateCount);

		if (spawned)
		{
			moveForGlazer = 0;
			spawned = false;
		}
	}
	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		int score = 0;
		if (isByMatch == false) score += destroyScore;
		// Even at durability 0 the cell drops to -1 and still adds backlayersScore.
		if (gp.Owner.ShadedDurability >= 0)
		{
			gp.Owner.ShadedDurability--;
			score += GM.backlayersScore;
		}
		return score;
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		BMSoundHelper.Play("dounut_destroy");
		return 0.2f;
	}
	public override PieceDefinition GetSpawnableDefinition(Point pt)
	{
		if(JMFUtils.GM.CurrentLevel.doubleLifeEnable == false) return null;
		if (JMFUtils.GM.CurrentLevel.doubleLifeSpawnColumn == null) return null;

		bool bResult = false;
		foreach( var col in JMFUtils.GM.CurrentLevel.doubleLifeSpawnColumn ) {
			
			if( col == pt.X ) {
				bResult = true;
				break;
			}
		}

		if (bResult == false) return null;
		else return IsChanceOfSpawn() ? this : null;
	}
	public override bool IsChanceOfSpawn()
	{
		if (moveForGlazer < JMFUtils.GM.CurrentLevel.doubleLifeGenerateInterval) return false;
		if (Block.TotalCount_DoubleLife >= Mathf.Max(1, JMFUtils.GM.CurrentLevel.doubleLifeMaxNumber)) return false;
		if (Block.TotalCount_DoubleLife < Mathf.Max(1, GM.CurrentLevel.doubleLifeMinNumber))//도넛이 최소갯수보다 적을때.
		{
			spawnableCount--;
			spawned = true;
			return true;
		}
		else
		{
			if (spawnableCount > 0)
			{
				spawnableCount--;
				spawned = true;
				return true;
			}
		}
		return false;
	}
}
