/*
 * A spawn cell above the board where new pieces, macaroons and time bombs come in and fall down;
 * the piece there is neither matched, swapped nor hit.
 */
using UnityEngine;

public class CreatorMacaroonBombPanel : PanelDefinition
{
	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return false; }
	public override bool IsFallable(BoardPanel bp) { return true; }
	public override bool IsFillable(BoardPanel bp) { return true; }
	public override bool IsMatchable(BoardPanel bp) { return false; }
	public override bool IsStealable(BoardPanel bp) { return true; }
	public override bool IsSwitchable(BoardPanel bp) { return false; }
	public override bool IsDestroyable(BoardPanel bp) { return false; }
	public override bool IsSplashHitable(BoardPanel bp) { return false; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return false; }
	#endregion
}
