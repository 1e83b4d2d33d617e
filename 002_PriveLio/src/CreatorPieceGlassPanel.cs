/*
 * A glass cell whose starting piece is drawn from its Info: the weight of each piece kind by its
 * index in GameManager.PieceTypes; the piece takes the kind's own colour (6).
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatorPieceGlassPanel : PanelDefinition
{
	public class Info
	{
		public int[] PieceInfo { get; set; }
	}

	public override object ConvertToPanelInfo(string data)
	{
		return string.IsNullOrEmpty(data) ? null : JsonFx.Json.JsonReader.Deserialize<Info>(data);
	}

	public Dictionary<string, int> GetPieceInfo(Board bd)
	{
		int index = SeltaVex.BMTool.RandByWeight((bd.Panel.info as Info).PieceInfo);
		Dictionary<string, int> dict = new Dictionary<string, int>();
		dict.Add("pieceIndex", Mathf.Max(index, 0));
		dict.Add("pieceColor", 6);
		return dict;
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
