/*
 * Piece definition with empty Start and Update hooks, adding nothing else to PieceDefinition.
 */
using UnityEngine;

public class FairyPiece : PieceDefinition
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
