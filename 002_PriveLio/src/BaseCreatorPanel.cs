/*
 * Base of the spawn cells above the board, where new pieces come in and fall down; the piece
 * there is neither matched, swapped nor hit. The kinds differ only in what comes in there, which
 * the pieces' own spawn rules decide.
 */
using UnityEngine;

public abstract class BaseCreatorPanel : PanelDefinition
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
