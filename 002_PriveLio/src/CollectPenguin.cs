/*
 * Declares a Block subtype that declares no members beyond what Block provides.
 */
using UnityEngine;
using Holoville.HOTween;

public class CollectPenguin : Block
{
}
