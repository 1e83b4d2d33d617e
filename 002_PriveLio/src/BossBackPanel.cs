/*
 * Declares a panel with a renderer, sprites, move counter, destroy flag and a static list shared
 * by all instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossBackPanel : Panel
{
	private SpriteRenderer spriteRenderer;
	public Sprite[] sprites;

	private int _moveCount;
	private bool _canDestroy;

	private static List<Point> prevHitPoints = new List<Point>(); 
}
