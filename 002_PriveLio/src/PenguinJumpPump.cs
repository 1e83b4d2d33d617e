/*
 * Tries to make each penguin piece trade places with the piece above it once all boards are
 * stable, then passes control to the climber spawn pump. Next scans the grid, skipping empty
 * panels to find the board above, and starts JumpPenguin for each allowed swap. A penguin with no
 * board above becomes a normal piece, and its color is stored in GM.EscapedClimberColor. The
 * penguin spawn pump uses that color for its next spawn and then sets it back to -1. jumpCount and
 * jumped hold the pump on itself until every jump animation completes.
 */
using UnityEngine; 
using System;
using System.Collections.Generic;
using DG.Tweening;
using PriveLio.Diagnostics;

public class PenguinJumpPump : GamePump 
{
	private int jumpCount = 0;
	private bool jumped = false;
	
	/// <summary>
	/// Holds boards given a penguin by the spawn pump; an entry is removed when a penguin jumps
	/// from that board.
	/// </summary>
	public List<Board> penguinList = new List<Board>();

	public PenguinJumpPump ()
	{
	}
	
	public override PUMP_STATE State
	{
		get
		{
			return PUMP_STATE.PENGUIN_JUMP;
		}
	}
			
	public override GamePump Next ()
	{
		if(jumpCount > 0)
		{
			return this;
		}
		
		if(jumped)
		{
			jumped = false;
			
			return GM.climberSpawnPump;
		}
		
		if (!GM.IsAllBoardStable)
		{
			return this;
		}

		// The loops cover a fixed 9 by 9 grid, rows from y 8 down to 0 and columns from 0 to 8.
		for (int y = 8; y >= 0; y--)
		{
			for (int x = 0; x < 9; x++)
			{
				Board bd = GM[x, y];
				if (!bd.IsFilled)
				{
					continue;
				}
				if (!(bd.PD is PenguinPiece))
				{
					continue;
				}
				if (!bd.Panel.IsStealable())
				{
					continue;
				}
				
				Board topBoard = GetTopBoard(bd);
				
				// No top board.
				// Return escaped climber to factory.
				if(topBoard == null)
				{
					int escapedClimberColor = bd.Piece.ColorIndex;
					bd.ResetPiece(GM.GetPieceType<NormalPiece>(), escapedClimberColor);

					GM.EscapedClimberColor = escapedClimberColor;
				}
				// Top board exists.
				else
				{
					// The penguin only jumps onto a filled, stealable board that doesn't already
					// hold a penguin.
					if(!topBoard.IsFilled)
					{
						continue;
					}
					if(topBoard.PD is PenguinPiece)
					{
						continue;
					}
					
					if(!topBoard.Panel.IsStealable())
					{
						continue;
					}

					jumpCount++;
					JumpPenguin(bd, topBoard, () => 
					{
						jumpCount--;	
						penguinList.Remove(bd);
					});
				}
			}
		}
		
		if(jumpCount > 0)
		{
			jumped = true;
			
			return this;
		}

		return GM.climberSpawnPump;
	}

	#region REVIVE
	public override void ResetPump()
    {
        jumpCount = 0;
        jumped = false;
    }
	#endregion

	/// <summary>
	/// Walks upward past empty panels and returns null when the column runs out.
	/// </summary>
	private Board GetTopBoard(Board bd)
	{
		Board top = bd.Top;
		
		while(top != null && top.PND is EmptyPanel)
		{
			top = top.Top;
		}
		
		return top;
	}
	
	private void JumpPenguin(Board bd, Board top, Action onComplete)
	{
		Debugger.Assert(bd != null, "GameManager.GetProliferatableBoards : Board is null.");
		
		Transform from = bd.Piece.GO.transform;
		PieceTracker fromTracker = (bd.Piece.GO.GetComponent(typeof(PieceTracker)) as PieceTracker);
		Transform to = top.Piece.GO.transform;
		PieceTracker toTracker = (top.Piece.GO.GetComponent(typeof(PieceTracker)) as PieceTracker);
		Vector3 scale = from.localScale; 
		
		bd.State = Board.STATE.SWAP;
		top.State = Board.STATE.SWAP;
		
		// Tracker points and pieces are swapped at once, before the animation, so board data is
		// already final while both boards stay in SWAP.
		fromTracker.PT = top.PT;
		toTracker.PT = bd.PT;
		
		GamePiece temp = bd.Piece;
		bd.Piece = top.Piece;
		top.Piece = temp;
		
		Sequence seq = DOTween.Sequence().OnComplete(() => 
				{
					bd.IsNeedMatchCheck = true;
					top.IsNeedMatchCheck = true;
			
					bd.State = Board.STATE.STABLE;
					top.State = Board.STATE.STABLE;
			
					if(onComplete != null) {onComplete();}
				});

		// The penguin squashes to 0.8 height, shrinks to 0.9, stretches to 0.9 by 1.1 and then
		// returns to its scale. These steps start at 0, 0.1, 0.2 and 0.4 seconds; together with
		// the moves below, the sequence lasts 0.5 seconds.
		Vector3 temporaryScale;
		
		temporaryScale = scale;
		temporaryScale.y *= 0.8f;
		Tween tw1 = from.DOScale(temporaryScale, 0.1f);
		tw1.SetEase(Ease.Linear);
		
		seq.Insert(0.0f, tw1);
		
		temporaryScale = scale;
		temporaryScale.x *= 0.9f;
		temporaryScale.y *= 0.9f;
		tw1 = from.DOScale(temporaryScale, 0.1f);
		tw1.SetEase(Ease.OutQuart);

		seq.Insert(0.1f, tw1);
		
		
		temporaryScale = scale;
		temporaryScale.x *= 0.9f;
		temporaryScale.y *= 1.1f;
		tw1 = from.DOScale(temporaryScale, 0.2f);
		tw1.SetEase(Ease.OutQuart);

		seq.Insert(0.2f, tw1);
		
		tw1 = from.DOScale(scale, 0.1f);
		tw1.SetEase(Ease.InQuart);

		seq.Insert(0.4f, tw1);
		
		// Only y changes: the other piece drops to the penguin's row and the penguin rises to the
		// top board's row, each keeping its current x.
		Vector3 toPosition = to.position;
		toPosition.y = bd.Position.y;
		Tween tw2 = to.DOMove(toPosition, 0.5f);
		tw2.SetEase(Ease.OutQuart);
		
		seq.Insert(0.0f, tw2);
		
		Vector3 targetPosition = from.position;
		targetPosition.y = top.Position.y;
		Tween tw3 = from.DOMove(targetPosition, 0.5f);
		tw3.SetEase(Ease.InOutBack);
		
		seq.Insert(0.0f, tw3);
		
		seq.Play();
		
		BMSoundHelper.Play("penguin_jump");
	}
}
