/*
 * The plate under a pancake fountain: every turn with a hit on it the fountain gives up a pancake,
 * which scores and counts for the snow goal (the Panel view does it).
 */
using System;
using UnityEngine;

public class PancakeFountainPlatePanel : PlatePanel
{
	public override void DestroyPanel(BoardPanel bp, Action onComplete)
	{
		GetRootView(bp).DestroyPanel(bp, onComplete);
	}
}
