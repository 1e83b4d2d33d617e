/*
 * The striped piece that clears its column, made by a straight match of four along a row.
 */
using System.Collections.Generic;
using UnityEngine;

public class VerticalPiece : LinePiece
{
	static readonly JMF_DIRECTION[] RAYS = { JMF_DIRECTION.UP, JMF_DIRECTION.DOWN };

	protected override JMF_DIRECTION[] Rays { get { return RAYS; } }

	protected override List<Board> GetRun(List<Board> linkX, List<Board> linkY)
	{
		return linkX;
	}

	protected override void ShowLineEffect(Board bd)
	{
		EffectManager.ins.ShowVerticalLineEffect(bd.Position, bd.ColorIndex);
	}
}
