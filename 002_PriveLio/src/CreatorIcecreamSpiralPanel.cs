/*
 * A spawn cell above the board where new pieces, sinkers and spiral snow come in and fall down;
 * the piece there is neither matched, swapped nor hit.
 */
using UnityEngine;

public class CreatorIcecreamSpiralPanel : BaseCreatorPanel
{
}
