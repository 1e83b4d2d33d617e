/*
 * Piece reporting color index 0, with a publicly read-only static DestroyedThisTurn flag.
 */
using UnityEngine;

public class RaspberryMacaroonPiece : PieceDefinition
{
	public override int GetColorIndex()
	{
		return 0;
	}

	public static bool DestroyedThisTurn { get; private set; }
}
