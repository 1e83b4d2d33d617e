/*
 * Declares a Block subtype that adds no members of its own.
 */
using UnityEngine;

public class ChocolateCaramel : Block
{
}
