/*
 * Declares a block referencing a hole object, sliced sprite, mask objects and a HOTween sequence.
 */
using UnityEngine;
using Holoville.HOTween;

public class CocoaMarshmallow : Block
{
	public GameObject hole;
    public tk2dSlicedSprite sprite;
	public GameObject[] mask;

	Sequence idleSeq;
}
