/*
 * A lock over a piece: the piece stays in place and cannot be swapped until one hit on the cell
 * breaks the lock.
 */
using UnityEngine;

public class LockedPanel : PanelDefinition
{
	public override float ShowHitEffect(BoardPanel bp, int matchColor)
	{
		EffectManager.ins.CrushLock(bp.Owner.Position);
		return 0f;
	}

	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return true; }
	public override bool IsFallable(BoardPanel bp) { return false; }
	public override bool IsFillable(BoardPanel bp) { return true; }
	public override bool IsMatchable(BoardPanel bp) { return true; }
	public override bool IsStealable(BoardPanel bp) { return false; }
	public override bool IsSwitchable(BoardPanel bp) { return false; }
	public override bool IsDestroyable(BoardPanel bp) { return true; }
	public override bool IsSplashHitable(BoardPanel bp) { return false; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return false; }
	#endregion
}
