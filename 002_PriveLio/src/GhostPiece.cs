/*
 * Piece definition that adds nothing to PieceDefinition; all its behaviour is inherited.
 */
using UnityEngine;

public class GhostPiece : PieceDefinition
{
}
