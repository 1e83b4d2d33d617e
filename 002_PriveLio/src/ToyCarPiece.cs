/*
 * Plain piece definition with no behaviour of its own.
 */
using UnityEngine;

public class ToyCarPiece : PieceDefinition
{
	public ToyCarPiece ()
	{
	}
}
