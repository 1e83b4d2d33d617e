/*
 * Base of the striped pieces made by a straight match of four: HorizontalPiece clears its row and
 * VerticalPiece its column, each ray stopping after a booster-absorbing piece. Two of them swapped
 * together clear the row and the column through the target cell.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LinePiece : PieceDefinition
{
	/// <summary>
	/// Set by a TwotwoPiece combination just before it hits this piece, which then shows nothing of
	/// its own; the PerformPower it skips clears it.
	/// </summary>
	public bool doNotShowEffect;

	/// <summary>
	/// The run along which a match of four makes this kind: the column for the row-clearing piece.
	/// </summary>
	protected abstract List<Board> GetRun(List<Board> linkX, List<Board> linkY);

	protected abstract void ShowLineEffect(Board bd);

	protected abstract JMF_DIRECTION[] Rays { get; }

	protected override void OnPieceCreate(GamePiece gp)
	{
		if (GM.State == JMF_GAMESTATE.PLAY) BMSoundHelper.Play("4m", false, 1.0f);
		doNotShowEffect = false;
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		int score = destroyScore;
		if (gp.Owner.ShadedDurability >= 0) {
			gp.Owner.ShadedDurability--;
			score += GM.backlayersScore;
		}
		return score;
	}

	public override List<Board> GetMatchedBoards(List<Board> linkX, List<Board> linkY)
	{
		List<Board> run = GetRun(linkX, linkY);
		return run.Count >= 3 ? run : new List<Board>();
	}

	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score)
	{
		if (GetRun(linkX, linkY).Count < 3) {
			score = 0;
			return false;
		}
		SwapMysteryPiece(ref bd, linkX, linkY);
		Board board = bd;
		PieceDefinition pd = bd.PD;
		int colorIndex = bd.ColorIndex;
		score = createScore;
		score += bd.Hit(true, true, () => {
			if (!(pd is MysteryPiece)) board.ResetPiece(this, colorIndex);
		});
		return true;
	}

	public override void PerformPower(GamePiece gp)
	{
		if (doNotShowEffect) {
			doNotShowEffect = false;
			return;
		}
		ShowLineEffect(gp.Owner);
		foreach (JMF_DIRECTION ray in Rays) {
			DestroyBySequencial(gp.Owner.GetBoardsInDirection(ray), gp.Owner);
		}
		MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.LINE);
		BMSoundHelper.Play("line", false, 1.0f);
	}

	public override bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return other.PD is LinePiece;
	}

	/// <summary>
	/// Both pieces go and the row and the column through the target cell are cleared.
	/// </summary>
	public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		int score = gp.PD.destroyScore + other.PD.destroyScore;
		from.RemovePiece(startDelay);
		to.RemovePiece(startDelay);
		if (to.ShadedDurability >= 0) {
			to.ShadedDurability--;
			score += GM.backlayersScore;
		}
		EffectManager.ins.ShowHorizontalLineEffect(to.Position, other.ColorIndex, false);
		EffectManager.ins.ShowVerticalLineEffect(to.Position, other.ColorIndex, false);
		foreach (JMF_DIRECTION ray in new[] { JMF_DIRECTION.LEFT, JMF_DIRECTION.RIGHT, JMF_DIRECTION.UP, JMF_DIRECTION.DOWN }) {
			DestroyBySequencial(to.GetBoardsInDirection(ray), to);
		}
		GM.IncreaseScore(score, to.PT, other.ColorIndex);
		MissionCollectManager.ins.CollectBoosterBlock(from, gp.PD, SJ_COMBINE_TYPE.LINE);
		MissionCollectManager.ins.CollectBoosterBlock(to, other.PD, SJ_COMBINE_TYPE.LINE);
		MissionCollectManager.ins.CollectBoosterBlock(to, gp.PD, SJ_COMBINE_TYPE.LINES);
		BMSoundHelper.Play("line", false, 1.0f);
		return startDelay;
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return effectTime;
	}

	/// <summary>
	/// Hits the boards in order, each sequenceDelay after the one before, up to and including a
	/// booster-absorbing piece.
	/// </summary>
	void DestroyBySequencial(List<Board> boards, Board bd)
	{
		for (int i = 0; i < boards.Count; i++) {
			bool isAbsorber = boards[i].PD is BoosterEffectAbsorberPiece;
			boards[i].Hit(startDelay + sequenceDelay * i, this, bd.PT, bd.ColorIndex);
			if (isAbsorber) {
				break;
			}
		}
	}
}
