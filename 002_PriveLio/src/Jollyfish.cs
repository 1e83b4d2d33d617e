/*
 * Declares a Block subtype with no members beyond those inherited from Block.
 */
using UnityEngine;

public class Jollyfish : Block
{
}
