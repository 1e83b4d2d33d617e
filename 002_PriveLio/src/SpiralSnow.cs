/*
 * Declares a Block subtype with an empty body and no overrides.
 */
using UnityEngine;

public class SpiralSnow : Block
{
}
