using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PenguinSpawnPump : GamePump
{
	private int spawnCount = 0;
	private bool spawned = false;

	public PenguinSpawnPump ()
	{
	}
	
	public override PUMP_STATE State
	{
		get
		{
			return PUMP_STATE.PENGUIN_SPAWN;
		}
	}
	
	public override GamePump Next ()
	{
		if(spawnCount > 0)
		{
			return this;
		}
		if(spawned)
		{
			spawned = false;
			
			return GM.glazerPump;
		}

		if (!GM.IsAllBoardStable)
		{
			return this;
		}

		// No Spawn board is defined in this level.
		if(GM.CurrentLevel.climberSpawn == null)
		{
			return GM.glazerPump;
		}
		
		// Not a chance to spawn.
		if(!GM.GetPieceType<PenguinPiece>().IsChanceOfSpawn())
		{
			return GM.glazerPump;
		}
		
		List<Board> spawnBoards = new List<Board>();
		for (int i = 0; i < GM.CurrentLevel.climberSpawn.Length; i += 2)
		{
			Point p = new Point(GM.CurrentLevel.climberSpawn[i], GM.CurrentLevel.climberSpawn[i + 1]);
			spawnBoards.Add(GM[p]);
		}
		
		// No board for spawning.
		if (spawnBoards.Count <= 0)
		{
			return GM.glazerPump;
		}
		
		// Select one board to spawn
		while(spawnBoards.Count > 0)
		{
			// Random Select.
			int target = SeltaVex.BMTool.Rand(0, spawnBoards.Count);
			
			Board bd = spawnBoards[target];
			spawnBoards.RemoveAt(target);
			
			if(!(bd.PND is BasicPanel))
			{
				continue;
			}

			if(bd.IsFilled)
			{
				if(bd.PD is PenguinPiece)
				{
					continue;
				}
				
				// If there's some boards left, we can spawn penguins on the special pieces, but we don't want them to destroy it.
				if(spawnBoards.Count > 0)
				{
					if ((bd.PD is HorizontalPiece))
					{
						continue;
					}
					if ((bd.PD is VerticalPiece))
					{
						continue;
					}
					if ((bd.PD is BombPiece))
					{
						continue;
					}
					if ((bd.PD is SpecialFive))
					{
						continue;
					}
				}
			} else continue;
			
			// Spawning is began in this time, so set the board STATE to SWAP.
			// Its state will be changed to STABLE, see ShowPenguinSpawnEffect.
			if(!bd.IsStable)
			{
				continue;
			}
						
			bd.State = Board.STATE.SWAP;
			
			if (GM.EscapedClimberColor > -1)
			{
				bd.ResetPiece(GM.GetPieceType<PenguinPiece>(), GM.EscapedClimberColor);
				
				GM.EscapedClimberColor = -1;
			}
			else
			{
				bd.ResetPiece(GM.GetPieceType<PenguinPiece>(), bd.PD.GetColorIndex());
			}
			
			GM.penguinJumpPump.penguinList.Add(bd);

			spawnCount++;
			
			ShowPenguinSpawnEffect(bd, (_bd) => 
			{
				spawnCount--;	
				
				_bd.State = Board.STATE.STABLE;
				
				_bd.IsNeedMatchCheck = true;
			});
			
			BMSoundHelper.Play("penguin_jump");
			
			// Spawn only single penguin.
			break;
		}
		
		if(spawnCount > 0)
		{
			spawned = true;
			
			return this;
		}
		
		return GM.glazerPump;
	}

	#region REVIVE
	public override void ResetPump()
    {
        spawnCount = 0;
        spawned = false;
    }
    #endregion

    private void ShowPenguinSpawnEffect(Board bd, Action<Board> onComplete)
	{
		Vector3 scale = bd.Piece.GO.transform.localScale;
		bd.Piece.GO.transform.localScale = Vector3.zero;
		
		Tween t = bd.Piece.GO.transform.DOScale(scale, 0.5f).SetEase(Ease.OutBack).OnComplete(() => 
		{
			if(onComplete != null) 
			{
				onComplete(bd);
			}
		});
		t.Play();
	}
}
