/*
 * Piece definition whose destroy effect only reports its configured effectTime and shows nothing
 * itself.
 */
using UnityEngine;

public class GoldPiece : PieceDefinition
{
	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return effectTime;
	}
}
