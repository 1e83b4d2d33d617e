/*
 * The striped piece that clears its row, made by a straight match of four down a column.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorizontalPiece : LinePiece
{
	static readonly JMF_DIRECTION[] RAYS = { JMF_DIRECTION.LEFT, JMF_DIRECTION.RIGHT };

	protected override JMF_DIRECTION[] Rays { get { return RAYS; } }

	protected override List<Board> GetRun(List<Board> linkX, List<Board> linkY)
	{
		return linkY;
	}

	protected override void ShowLineEffect(Board bd)
	{
		EffectManager.ins.ShowHorizontalLineEffect(bd.Position, bd.ColorIndex);
	}
}
