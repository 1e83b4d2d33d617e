/*
 * Base of the colour pies: a solid cell holding a slice of each of the level's colours. A match
 * of a colour beside the pie, or a hit of that colour, takes its slice; once every slice is gone
 * the pie bursts and clears the board round it (PiePump). Its info keeps the colours taken.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ColorPiePanel : PanelDefinition
{
	public override object ConvertToPanelInfo(string data)
	{
		return new List<int>();
	}

	/// <summary>
	/// A hit of the given colour takes that colour's slice.
	/// </summary>
	public void DestroyPanel(BoardPanel bp, int matchColor)
	{
		List<int> taken = bp.info as List<int>;
		if (GM.ColorIndices.Contains(matchColor) && !taken.Contains(matchColor)) {
			taken.Add(matchColor);
		}
	}

	/// <summary>
	/// Whether the pie has lost its last slice.
	/// </summary>
	public bool IsExplodable(BoardPanel bp)
	{
		return (bp.info as List<int>).Count >= GM.ColorCount;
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
