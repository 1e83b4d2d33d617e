/*
 * Climber piece spawned after a number of player moves and counted toward the level's climber
 * target. Relay events drive its counters: OnGameReady resets them, OnPlayerMove counts moves
 * while fewer climbers than climberMaxOnScreen are on board, and OnBoardStable restarts the count
 * after a spawn. Destroying one advances ClimberMatchCount, announces how many remain and adds
 * score.
 */
using UnityEngine;

public class PenguinPiece : PieceDefinition
{
	private int movesSinceSpawn = 0;
	private int spawnableCount = 0;
	private bool spawned = false;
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
		movesSinceSpawn = 0;
		spawnableCount = Mathf.Max(1, JMFUtils.GM.CurrentLevel.climberGenerateInterval);
	}
	private void OnPlayerMove()
	{
		if (Block.TotalCount_climber < JMFUtils.GM.CurrentLevel.climberMaxOnScreen)
		{
			movesSinceSpawn++;
		}
	}
	private void OnBoardStable()
	{
		spawnableCount = Mathf.Max(1, JMFUtils.GM.CurrentLevel.climberGenerateInterval);

		if (spawned)
		{
			movesSinceSpawn = 0;
			spawned = false;
		}
	}
	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		JMFUtils.GM.ClimberMatchCount++;
		// With climberTargetCount 10, the tenth destroy gives remain 0, which is still announced;
		// an eleventh gives -1 and is skipped.
		int remainClimberCount = JMFUtils.GM.CurrentLevel.climberTargetCount - JMFUtils.GM.ClimberMatchCount;

		if (remainClimberCount >= 0)
		{
			JMFRelay.FireOnChangeRemainPenguin(remainClimberCount);
			if( JMFUtils.GM.CurrentLevel.isClearClimberGame ) MissionCollectManager.ins.CollectClimber(gp, remainClimberCount);
		}

		int score = destroyScore;
		if (gp.Owner.ShadedDurability >= 0)
		{
			gp.Owner.ShadedDurability--;
			score += JMFUtils.GM.backlayersScore;
		}
		BMSoundHelper.Play("penguin_destroy");
		return score;
	}

	public bool IsChanceOfSpawn()
	{
		if (movesSinceSpawn < JMFUtils.GM.CurrentLevel.climberGenerateInterval) return false;
		if (Block.TotalCount_climber >= Mathf.Max(0, JMFUtils.GM.CurrentLevel.climberMaxOnScreen)) return false;
		if( JMFUtils.GM.CurrentLevel.isClearClimberGame ) {
			// In clear-climber levels, on-board plus destroyed climbers may not exceed the target:
			// target 5 with 3 on board and 2 destroyed stops spawning.
			if (JMFUtils.GM.CurrentLevel.climberTargetCount - (Block.TotalCount_climber + JMFUtils.GM.ClimberMatchCount) <= 0) return false;
		}
		if (Block.TotalCount_climber < Mathf.Max(0, JMFUtils.GM.CurrentLevel.climberMaxOnScreen))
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
