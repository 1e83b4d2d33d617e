/*
 * Rule set of the upper portal panel kind: a plain cell.
 */
using UnityEngine;

/// <summary>
/// Answers each rule query with a fixed value, whatever BoardPanel is passed: pieces on this panel
/// fall, refill, match, swap and can be stolen.
/// </summary>
public class PortalA : PanelDefinition
{
	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return false; }
	public override bool IsFallable(BoardPanel bp) { return true; }
	public override bool IsFillable(BoardPanel bp) { return true; }
	public override bool IsMatchable(BoardPanel bp) { return true; }
	public override bool IsStealable(BoardPanel bp) { return true; }
	public override bool IsSwitchable(BoardPanel bp) { return true; }
	/// <summary>
	/// The panel itself is neither destroyed nor hit by splashes, while the piece it holds can be
	/// destroyed.
	/// </summary>
	public override bool IsDestroyable(BoardPanel bp) { return false; }
	public override bool IsSplashHitable(BoardPanel bp) { return false; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return true; }
	#endregion
}
