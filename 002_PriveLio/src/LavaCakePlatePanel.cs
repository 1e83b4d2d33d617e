/*
 * A 2x2 plate under a lava cake that spreads pieces over the board after enough hits (the
 * Panel view counts them); Info.Index gives the cell's place, 0 the root at the bottom left.
 */
using UnityEngine;

public class LavaCakePlatePanel : PanelDefinition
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
	/// Lets its lava cake take a hit again in this turn.
	/// </summary>
	public void SetAvailableDestroy(BoardPanel bp)
	{
		Info info = bp.info as Info;
		if (info != null && info.Index == 0) {
			bp.GO.GetComponent<Panel>().SetAvailableDestroy();
		}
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
