/*
 * Declares another Block subtype with an empty body, adding nothing to Block.
 */
using UnityEngine;
using Holoville.HOTween;

public class Collect05 : Block {
}
