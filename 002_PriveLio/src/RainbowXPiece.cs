/*
 * Defines a piece whose power hits its own board and then the boards along all four diagonals, and
 * which strips a shaded back layer when destroyed. PerformPower hands off to PerformXPower, which
 * fetches the four diagonal board lists and passes each to DestroyBySequencial.
 */
using System.Collections.Generic;
using Data.Sound;
using UnityEngine;

public class RainbowXPiece : PieceDefinition
{
	protected override void OnPieceCreate(GamePiece gp)
	{
		if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
			BMSoundHelper.Play("tm");
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		int score = destroyScore;

		// 판 깨기
		if (gp.Owner.ShadedDurability >= 0) {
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
		PerformXPower(gp);
	}

	private void PerformXPower(GamePiece gp)
	{
		gp.Owner.Hit(startDelay);

		EffectManager.ins.ShowXLineEffect(gp.Owner.Position, (int)COLOR_TYPE.PURPLE, LINE_EFFECT_TYPE.SMALL);

		List<Board> boardsA = gp.Owner.GetBoardsInDirection(JMF_DIRECTION.UPRIGHT, 2);
		List<Board> boardsB = gp.Owner.GetBoardsInDirection(JMF_DIRECTION.UPLEFT, 2);
		List<Board> boardsC = gp.Owner.GetBoardsInDirection(JMF_DIRECTION.DOWNLEFT, 2);
		List<Board> boardsD = gp.Owner.GetBoardsInDirection(JMF_DIRECTION.DOWNRIGHT, 2);

		// A zero sequence delay means every diagonal board takes its hit at startDelay, all
		// together.
		DestroyBySequencial(boardsA, startDelay, 0.0f, false, 0, gp.Owner);
		DestroyBySequencial(boardsB, startDelay, 0.0f, false, 0, gp.Owner);
		DestroyBySequencial(boardsC, startDelay, 0.0f, false, 0, gp.Owner);
		DestroyBySequencial(boardsD, startDelay, 0.0f, false, 0, gp.Owner);

		MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.X);

		BMSoundHelper.Play("line");
	}

	// 대상 블럭들을 지정한 시간 간격으로 순차적으로 파괴합니다.
	private void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay, bool isLiner, int ignoreCount, Board bd)
	{
		for (int i = 0; i < boards.Count; i++) {
			if (i < ignoreCount)
				continue;
			
			// Hit time grows by _sequenceDelay per index; with start 0.1 and step 0.05, index 3 is
			// hit at 0.25.
			boards[i].Hit(_startDelay + _sequenceDelay * i, this, bd.PT, 6);
		}
	}
}
