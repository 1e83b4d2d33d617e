/*
 * A glass cell that holds a piece of a set kind and colour, given by its Info: the piece index
 * in GameManager.PieceTypes and its colour (6: the kind's own).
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
		Info info = bd.Panel.info as Info;
		Dictionary<string, int> dict = new Dictionary<string, int>();
		dict.Add("pieceIndex", info != null && info.PieceInfo.Length > 0 ? info.PieceInfo[0] : 0);
		dict.Add("pieceColor", info != null && info.PieceInfo.Length > 1 ? info.PieceInfo[1] : 6);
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
