/*
 * The 3x2 treasure cave boss: its cells are solid and hold no piece; matches beside it and
 * special pieces wear its health down. It drops in at the start, then throws the level's attacks
 * as the other bosses do. Info.Index gives the cell's place: 0 the root at the bottom left, 1 and
 * 4 right of it, 2, 3 and 5 the row above.
 */
using UnityEngine;

public class CavePanel : BossPanel
{
	public override BOSS_TYPE Type { get { return BOSS_TYPE.TREASURE; } }
	public override bool HasBackground() { return true; }
	public override bool CanDemageBySplashHit() { return true; }
	public override bool CanDemageBySpecialPiece() { return true; }
	public override bool IsDestroyAfterDie() { return true; }

	/// <summary>
	/// The chest drops in and shakes the board before its first turn.
	/// </summary>
	public override void OnStartAction(System.Action callback)
	{
		StartCoroutine(Boss.Current.CoAnimateAppearBoss(callback));
	}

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
