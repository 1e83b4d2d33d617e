/*
 * Caramel filling a cell: solid, no piece, one layer lost per hit or match beside it. When no
 * caramel breaks in a turn and none was made, it spreads to a cell beside it (CaramelPump).
 */
using UnityEngine;

public class CaramelPanel : PanelDefinition
{
	public static bool IsCreatedThisTurn { get; set; }
	public static int DestroyedCount { get; private set; }

	/// <summary>
	/// The caramel cells on the board.
	/// </summary>
	public static int TotalCount {
		get { return JMFUtils.GM.GetBoards<CaramelPanel>().Count; }
	}

	public static void ResetDestroyedCount()
	{
		DestroyedCount = 0;
	}

	protected override void OnPanelDestroy(BoardPanel bp)
	{
		DestroyedCount++;
		EffectManager.ins.CrushIncreaser(bp.Owner.Position);
		JMFRelay.FireOnChangeRemainCaramel(TotalCount - 1);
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
