/*
 * A piece of a colour that matches like a normal one while its count, kept by its Block view,
 * goes down by one each move; a count of 0 at the end of a turn fails the level (TimebombPump).
 */
using UnityEngine;

public class TimeBombPiece : PieceDefinition
{
	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		EffectManager.ins.CrushNormalBlock(gp.Position, gp.ColorIndex);
		return effectTime;
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		int score = destroyScore;
		if (gp.Owner.ShadedDurability >= 0) {
			gp.Owner.ShadedDurability--;
			score += GM.backlayersScore;
		}
		JMFRelay.FireOnChangeRemainTimeBomb(Block.TotalCount_MoveBomb - 1);
		return score;
	}
}
