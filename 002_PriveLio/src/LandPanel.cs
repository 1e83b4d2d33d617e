/*
 * Land covering a cell, maybe with gold under it: solid, broken layer by layer by hits and by
 * matches beside it; gold under the last layer is collected for the hidden-block goal.
 */
using UnityEngine;

public class LandPanel : PanelDefinition
{
	protected override void OnPanelDestroy(BoardPanel bp)
	{
		EffectManager.ins.CrushHiddenBlockCover(bp.Owner.Position, 0);
		if (bp.Owner.IsGold()) {
			MissionCollectManager.ins.CollectHiddenBlock(bp.Owner);
		}
	}

	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return true; }
	public override bool IsFallable(BoardPanel bp) { return false; }
	public override bool IsFillable(BoardPanel bp) { return true; }
	public override bool IsMatchable(BoardPanel bp) { return false; }
	public override bool IsStealable(BoardPanel bp) { return false; }
	public override bool IsSwitchable(BoardPanel bp) { return false; }
	public override bool IsDestroyable(BoardPanel bp) { return true; }
	public override bool IsSplashHitable(BoardPanel bp) { return true; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return false; }
	#endregion
}
