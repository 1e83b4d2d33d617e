/*
 * A spawn cell above the board where new pieces, macaroons and time bombs come in and fall down;
 * the piece there is neither matched, swapped nor hit.
 */
using UnityEngine;

public class CreatorMacaroonBombPanel : BaseCreatorPanel
{
}
