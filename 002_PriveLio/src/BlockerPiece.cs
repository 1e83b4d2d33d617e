/*
 * Base of the piece blockers that matches beside them break. A kind tells which blocker goal it
 * counts for and, when breaking leaves another piece in its place, that piece's kind index.
 */
using UnityEngine;

public abstract class BlockerPiece : PieceDefinition
{
	/// <summary>
	/// The blocker goal (level.blockers, level.blockerInfos) this kind counts for.
	/// </summary>
	public abstract BLOCKER_TYPE Type { get; }

	/// <summary>
	/// The index in GameManager.PieceTypes of the piece left when this one breaks, -1 for none.
	/// </summary>
	public abstract int AfterPieceIndex { get; }
}
