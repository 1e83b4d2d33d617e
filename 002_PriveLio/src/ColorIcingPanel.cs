/*
 * Icing of one colour filling a cell: solid, no piece; only matches of its colour beside it and
 * hits break its layers (GameManager.SplashHit leaves other colours out).
 */
using UnityEngine;

public class ColorIcingPanel : PanelDefinition
{
	/// <summary>
	/// The icing cells on the board.
	/// </summary>
	public static int TotalCount {
		get { return JMFUtils.GM.GetBoards<ColorIcingPanel>().Count; }
	}

	protected override void OnPanelDestroy(BoardPanel bp)
	{
		int remainCount = TotalCount - 1;
		EffectManager.ins.CrushColorBlocker(bp.Owner.Position, bp.ColorIndex);
		MissionCollectManager.ins.AnimateGainColorBlocker(bp, MISSION_TYPE.COLOR_BLOCKER.ToString(), () => {
			JMFRelay.FireOnChangeRemainIcing(remainCount);
		});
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
