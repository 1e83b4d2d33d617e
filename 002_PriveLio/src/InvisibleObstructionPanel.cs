/*
 * An invisible wall: a cell that, like a hole, takes nothing, but stops pieces falling down its
 * column. The rule set is BlockEmptyPanel's.
 */
using UnityEngine;

public class InvisibleObstructionPanel : BlockEmptyPanel
{
}
