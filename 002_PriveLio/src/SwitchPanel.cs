/*
 * A plain cell in a group of switchers: at the end of each turn the pieces of a group move on
 * one cell in the order of their Index (SwitchPump). Info gives the group (from 1) and the order.
 */
using UnityEngine;

public class SwitchPanel : PanelDefinition
{
	public class Info
	{
		public int GroupIndex { get; set; }
		public int Index { get; set; }
	}

	public override object ConvertToPanelInfo(string data)
	{
		return JsonFx.Json.JsonReader.Deserialize<Info>(data);
	}

	public int GetGroupIndex(BoardPanel bp)
	{
		return (bp.info as Info).GroupIndex;
	}

	public int GetIndex(BoardPanel bp)
	{
		return (bp.info as Info).Index;
	}

	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return false; }
	public override bool IsFallable(BoardPanel bp) { return true; }
	public override bool IsFillable(BoardPanel bp) { return true; }
	public override bool IsMatchable(BoardPanel bp) { return true; }
	public override bool IsStealable(BoardPanel bp) { return true; }
	public override bool IsSwitchable(BoardPanel bp) { return true; }
	public override bool IsDestroyable(BoardPanel bp) { return false; }
	public override bool IsSplashHitable(BoardPanel bp) { return false; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return true; }
	#endregion
}
