/*
 * Piece definition whose own Start and Update methods are empty.
 */
using UnityEngine;

public class StonePiece_X : PieceDefinition
{
	private void Start()
	{
		
	}

	private void Update()
	{
		
	}
}
