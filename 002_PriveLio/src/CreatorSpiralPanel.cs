/*
 * A spawn cell above the board where new pieces and spiral snow come in and fall down;
 * the piece there is neither matched, swapped nor hit.
 */
using UnityEngine;

public class CreatorSpiralPanel : BaseCreatorPanel
{
}
