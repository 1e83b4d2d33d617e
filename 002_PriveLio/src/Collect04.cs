/*
 * Declares a Block subtype with an empty body, inheriting everything from Block.
 */
using UnityEngine;
using Holoville.HOTween;

public class Collect04 : Block {
}
