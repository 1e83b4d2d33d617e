/*
 * Bomb piece that plays a sound on creation during play and, when its power fires, crushes the
 * cells around its owner and records the booster for missions. PerformPower hands the owner to
 * PerformBombPower, which gathers boards within rhombus distance 1 and hits them through
 * DestroyBySequencial.
 */
using System.Collections.Generic;
using UnityEngine;

public class RainbowBombPiece : PieceDefinition
{
	protected override void OnPieceCreate(GamePiece gp)
	{
		if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
		{
			BMSoundHelper.Play("tm");
		}
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		int score = destroyScore;
		if (gp.Owner.ShadedDurability >= 0)
		{
			gp.Owner.ShadedDurability--;
			score += GM.backlayersScore;
		}
		return score;
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return effectTime;
	}

	public override void PerformPower(GamePiece gp)
	{
		PerformBombPower(gp.Owner, 1);
		MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.BOMB);
	}

	private void PerformBombPower(Board bd, int radius)
	{
		EffectManager.ins.CrushBomb(bd.Position);
		List<Board> boards = bd.GetRhombusBoardsFromDistance(radius);
		DestroyBySequencial(boards, startDelay, 0, false, 0, bd);
		BMSoundHelper.Play("bomb");
	}

	private void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay, bool isLiner, int ignoreCount, Board bd)
	{
		for (int i = 0; i < boards.Count; i++)
		{
			if (i < ignoreCount) continue;
			// PerformBombPower passes a sequence delay of 0, so every board is hit at startDelay
			// together, and ignoreCount 0 skips none.
			boards[i].Hit(_startDelay + _sequenceDelay * i, this, bd.PT, 6);
		}
	}
}
