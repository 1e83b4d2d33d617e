/*
 * Snow filling a cell: solid, no piece, one layer lost per hit or match beside it; the last
 * layer lost is collected for the snow goal.
 */
using UnityEngine;

public class SnowPanel : PanelDefinition
{
	protected override void OnPanelDestroy(BoardPanel bp)
	{
		EffectManager.ins.CrushFixedMultiBlocker(bp.Owner.Position);
		MissionCollectManager.ins.CollectFixedMultiBlocker(bp.Owner.Position);
	}

	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return true; }
	public override bool IsFallable(BoardPanel bp) { return false; }
	public override bool IsFillable(BoardPanel bp) { return false; }
	public override bool IsMatchable(BoardPanel bp) { return false; }
	public override bool IsStealable(BoardPanel bp) { return false; }
	public override bool IsSwitchable(BoardPanel bp) { return false; }
	public override bool IsDestroyable(BoardPanel bp) { return true; }
	public override bool IsSplashHitable(BoardPanel bp) { return true; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return false; }
	#endregion
}
