/*
 * Base of the colour pies: a solid cell with a slice for each colour, that bursts and clears the
 * board round it when all slices are gone (PiePump); it takes no other hits.
 */
using UnityEngine;

public abstract class ColorPiePanel : PanelDefinition
{
	/// <summary>
	/// Whether the pie has lost its last slice.
	/// </summary>
	public bool IsExplodable(BoardPanel bp)
	{
		return bp.Durability < 0;
	}

	public void ShowRainbowEffect(Board bd)
	{
		EffectManager.ins.ShowRainbowRainbowEffect(bd.Position);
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
