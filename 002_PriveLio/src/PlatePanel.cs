/*
 * Base of the 2x2 plates that carry a thing on the board (a lava cake, a pancake fountain): solid
 * cells that hold no piece and never break. Info.Index gives each cell's place: 0 the root at the
 * bottom left, 1 right of it, 2 above it, 3 above 1. The root's view carries the thing; a hit on
 * any cell goes to it, and it takes one hit a turn.
 */
using System;
using UnityEngine;

public abstract class PlatePanel : PanelDefinition
{
	public class Info
	{
		public int Index { get; set; }
	}

	public override object ConvertToPanelInfo(string data)
	{
		return string.IsNullOrEmpty(data) ? null : JsonFx.Json.JsonReader.Deserialize<Info>(data);
	}

	/// <summary>
	/// The view of the plate's root cell, which carries the thing.
	/// </summary>
	protected Panel GetRootView(BoardPanel bp)
	{
		Board bd = bp.Owner;
		switch ((bp.info as Info).Index) {
		case 1:
			bd = bd.Left;
			break;
		case 2:
			bd = bd.Bottom;
			break;
		case 3:
			bd = bd.Bottom.Left;
			break;
		}
		return bd.Panel.GO.GetComponent<Panel>();
	}

	/// <summary>
	/// Lets the thing take a hit again.
	/// </summary>
	public void SetAvailableDestroy(BoardPanel bp)
	{
		GetRootView(bp).SetAvailableDestroy();
	}

	/// <summary>
	/// A hit on the plate; onComplete once the thing has done what the hit makes it do.
	/// </summary>
	public abstract void DestroyPanel(BoardPanel bp, Action onComplete);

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
