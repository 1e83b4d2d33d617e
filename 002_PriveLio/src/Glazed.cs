/*
 * Declares a block holding a reference to a single sugar GameObject.
 */
using UnityEngine;

public class Glazed : Block
{
	public GameObject sugar;
}
