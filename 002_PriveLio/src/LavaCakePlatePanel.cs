/*
 * The plate under a lava cake: every turn with a hit on it fills the cake with a candy, and the
 * fourth spreads the level's pieces over the board (the Panel view does both).
 */
using System;
using UnityEngine;

public class LavaCakePlatePanel : PlatePanel
{
	public override void DestroyPanel(BoardPanel bp, Action onComplete)
	{
		GetRootView(bp).DestroySpreaderPanel(bp, onComplete);
	}
}
