/*
 * Once all boards are stable, gives each filled color changer board whose piece has a color a
 * random color. It sets the board's state to SWAP, queues a match check, and then passes control
 * to the switch pump.
 */
using UnityEngine;
using DG.Tweening;

public class ColorChangerPump : GamePump
{
	public int transformCount = 0;
	public bool transformed = false;
	
	public ColorChangerPump ()
	{
	}
	
	public override PUMP_STATE State
	{
		get
		{
			return PUMP_STATE.COLORCHANGER;
		}
	}
	
	public override GamePump Next ()
	{
		if(transformCount > 0)
		{
			Debug.Log("1111 - " + transformCount);
			
			return this;
		}

		if(transformed)
		{
			transformed = false;

			return GM.switchPump;
		}

		if (!GM.IsAllBoardStable)
		{
			return this;
		}

		foreach (Board bd in GM.Boards)
		{
			if (!(bd.PND is ColorChangerPanel))
			{
				continue;
			}
			if (!bd.IsFilled)
			{
				continue;
			}
			if (bd.PD == null)
			{
				continue;
			}
			// Pieces with a negative color index have no color to change and are left alone.
			if (bd.Piece.ColorIndex < 0)
			{
				continue;
			}

			bd.State = Board.STATE.SWAP;
			transformCount++;
			
			int rdIndex = GM.GetRandomColorIndex();

			bd.ChangeColorPiece(bd.PD, rdIndex);
			transformCount--;

			// The new color can complete a line, so the board is queued for a match check.
			bd.IsNeedMatchCheck = true;
		}
		
		if(transformCount > 0)
		{
			transformed = true;
			
			return this;
		}
		
		return GM.switchPump;
	}

        #region REVIVE
        public override void ResetPump()
    {
        transformCount = 0;
        transformed = false;
    }
    #endregion
}
