/*
 * The puzzle pieces hidden under a level's shaded cells: each Info is one piece of 2x1, 2x2 or 2x3
 * cells, hanging right and down from the cell of its CellIndex, turned by Rotate degrees.
 */
using UnityEngine;

public class PuzzleControl
{
	public enum IMAGE_TYPE { PUZZLE2x1, PUZZLE2x2, PUZZLE2x3 }

	public class Info
	{
		public int CellIndex { get; set; }
		public int Rotate { get; set; }
		public IMAGE_TYPE ImageType { get; set; }
	}

	public static Info ConvertToPuzzleInfo(string data)
	{
		return JsonFx.Json.JsonReader.Deserialize<Info>(data);
	}
}
