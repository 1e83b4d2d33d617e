/*
 * Ordinary matchable piece that may spawn in any cell and matches when either link list holds at
 * least two boards. Destroying it shows a crush or, when hit by SpecialFive, a change-to-special
 * effect, and it scores shaded backlayers.
 */
using System.Collections.Generic;
using UnityEngine;

public class NormalPiece : PieceDefinition
{
	public override PieceDefinition GetSpawnableDefinition(Point pt)
	{
		return this;
	}
	public override List<Board> GetMatchedBoards(List<Board> linkX, List<Board> linkY)
	{
		List<Board> boards = new List<Board>();
		// Horizontal links win when both axes qualify; with linkX 2 and linkY 3, only linkX is
		// returned.
		if (linkX.Count >= 2)
		{
			boards = linkX;
		}
		else if (linkY.Count >= 2)
		{
			boards = linkY;
		}
		return boards;
	}
	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score)
	{
		if (linkX.Count >= 2 || linkY.Count >= 2)
		{
			score = bd.Hit(true);
			return true;
		}
		score = 0;
		return false;
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		if(hitPD is SpecialFive)
		{
			EffectManager.ins.ChangeNormalBlock2SpecialBlock(gp.Position);
		}
		else
		{
			EffectManager.ins.CrushNormalBlock(gp.Position, gp.ColorIndex);
		}
		
		return 0.25f;
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		int score = 0;
		if (isByMatch == false) score += destroyScore;
		if (gp.Owner.ShadedDurability >= 0)
		{
			gp.Owner.ShadedDurability--;
			score += GM.backlayersScore;
		}
		return score;
	}
}
