/*
 * A cutter that takes the piece of its colour from the cell above it and then breaks
 * (CookieCutterPump); it takes no hits.
 */
using UnityEngine;

public class CookieCutterPanel : PanelDefinition
{
	public override float ShowHitEffect(BoardPanel bp, int matchColor)
	{
		EffectManager.ins.ShowColorAbsorberEffect(bp.Owner.Position, bp.ColorIndex);
		return 0f;
	}

	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return true; }
	public override bool IsFallable(BoardPanel bp) { return false; }
	public override bool IsFillable(BoardPanel bp) { return false; }
	public override bool IsMatchable(BoardPanel bp) { return false; }
	public override bool IsStealable(BoardPanel bp) { return false; }
	public override bool IsSwitchable(BoardPanel bp) { return false; }
	public override bool IsDestroyable(BoardPanel bp) { return false; }
	public override bool IsSplashHitable(BoardPanel bp) { return false; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return false; }
	#endregion
}
