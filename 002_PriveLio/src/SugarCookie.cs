/*
 * Declares a Block subtype adding no members of its own to Block.
 */
using UnityEngine;

public class SugarCookie : Block
{
}
