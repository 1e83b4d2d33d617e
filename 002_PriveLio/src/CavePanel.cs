/*
 * The 3x2 treasure cave boss: its cells are solid and hold no piece; matches beside it and
 * special pieces wear its health down. Info.Index gives the cell's place, 0 the root at the
 * bottom left.
 */
using UnityEngine;

public class CavePanel : BossPanel
{
	public override BOSS_TYPE Type { get { return BOSS_TYPE.TREASURE; } }
	public override bool HasBackground() { return true; }
	public override bool CanDemageBySplashHit() { return true; }
	public override bool CanDemageBySpecialPiece() { return true; }
	public override bool IsDestroyAfterDie() { return true; }

	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return true; }
	public override bool IsFallable(BoardPanel bp) { return false; }
	public override bool IsFillable(BoardPanel bp) { return false; }
	public override bool IsMatchable(BoardPanel bp) { return false; }
	public override bool IsStealable(BoardPanel bp) { return false; }
	public override bool IsSwitchable(BoardPanel bp) { return false; }
	public override bool IsDestroyable(BoardPanel bp) { return false; }
	public override bool IsSplashHitable(BoardPanel bp) { return true; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return false; }
	#endregion
}
