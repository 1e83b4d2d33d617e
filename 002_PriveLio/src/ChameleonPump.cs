/*
 * Asks every chameleon piece on a filled board to change once all boards are stable, then waits
 * for all those changes to report back before passing control to the penguin jump pump.
 * transformCount holds changes still running and transformed marks that some ran. Later calls
 * return this pump until the count reaches zero, and then move on once.
 */
using UnityEngine;
using DG.Tweening;

public class ChameleonPump : GamePump
{
	private int transformCount = 0;
	private bool transformed = false;
		
	public ChameleonPump ()
	{
	}
	
	public override PUMP_STATE State
	{
		get
		{
			return PUMP_STATE.CHAMELEON;
		}
	}
	
	public override GamePump Next ()
	{
		if(transformCount > 0)
		{		
			return this;
		}
		
		if(transformed)
		{
			transformed = false;

			return GM.penguinJumpPump;
		}

		if (!GM.IsAllBoardStable)
		{
			return this;
		}

		foreach(Board bd in GM.Boards)
		{
			if(!bd.IsFilled)
			{
				continue;
			}
			
			if (!(bd.PD is ChameleonPiece))
			{
				continue;
			}

			transformCount++;
			(bd.PD as ChameleonPiece).Change(bd.Piece, (_bd) => 
			{
				transformCount--;
				
				_bd.IsNeedMatchCheck = true;
			});
		}
		
		if(transformCount > 0)
		{
			transformed = true;
			
			return this;
		}
		
		return GM.penguinJumpPump;
	}

	#region REVIVE
    public override void ResetPump()
    {
        transformCount = 0;
        transformed = false;
    }

	#endregion
}
