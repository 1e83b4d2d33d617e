/*
 * An invisible wall: like a hole it takes nothing, but it is no hole, so pieces falling down its
 * column stop above it instead of passing over it.
 */
using UnityEngine;

public class InvisibleObstructionPanel : PanelDefinition
{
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
