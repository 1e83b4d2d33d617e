/*
 * A hole in the board: nothing fills, falls into, matches or breaks there, and pieces falling down
 * a column pass over it. The rule set is BlockEmptyPanel's.
 */
using UnityEngine;

public class EmptyPanel : BlockEmptyPanel
{
}
