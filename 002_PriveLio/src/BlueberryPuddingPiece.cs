/*
 * Piece definition with no behaviour of its own (content not finished).
 */
using UnityEngine;

public class BlueberryPuddingPiece : PieceDefinition
{
}
