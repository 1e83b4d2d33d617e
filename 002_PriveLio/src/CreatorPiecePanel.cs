/*
 * A spawn cell above the board where pieces of a set kind come in and fall down;
 * the piece there is neither matched, swapped nor hit.
 */
using UnityEngine;

public class CreatorPiecePanel : BaseCreatorPanel
{
}
