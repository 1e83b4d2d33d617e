/*
 * Declares a Block subtype that adds no fields or methods to Block.
 */
using UnityEngine;

public class Mystery : Block
{
}
