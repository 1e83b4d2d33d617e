/*
 * Land covering a cell, maybe with gold under it: solid, broken layer by layer by hits and by
 * matches beside it. The piece under it stays; gold under the last layer is taken off the board
 * and collected for the hidden-block goal. The land views are laid out by their neighbours when a
 * level is ready and whenever the board settles.
 */
using UnityEngine;

public class LandPanel : PanelDefinition
{
	void OnEnable()
	{
		JMFRelay.OnGameReady += UpdateViews;
		JMFRelay.OnBoardStable += UpdateViews;
	}

	void OnDisable()
	{
		JMFRelay.OnGameReady -= UpdateViews;
		JMFRelay.OnBoardStable -= UpdateViews;
	}

	void UpdateViews()
	{
		foreach (Board bd in GM.GetBoards<LandPanel>()) {
			bd.Panel.GO.GetComponent<Land>().SetSprite(bd);
		}
	}

	public override float ShowHitEffect(BoardPanel bp, int matchColor)
	{
		EffectManager.ins.CrushHiddenBlockCover(bp.Owner.Position, bp.Durability);
		return 0f;
	}

	protected override void OnPanelDestroy(BoardPanel bp)
	{
		if (bp.Owner.IsGold()) {
			MissionCollectManager.ins.CollectHiddenBlock(bp.Owner);
			bp.Owner.ResetGold(false, bp.Owner.PT);
			bp.Owner.RemovePiece();
		}
	}

	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return true; }
	public override bool IsFallable(BoardPanel bp) { return false; }
	public override bool IsFillable(BoardPanel bp) { return true; }
	public override bool IsMatchable(BoardPanel bp) { return false; }
	public override bool IsStealable(BoardPanel bp) { return false; }
	public override bool IsSwitchable(BoardPanel bp) { return false; }
	public override bool IsDestroyable(BoardPanel bp) { return true; }
	public override bool IsSplashHitable(BoardPanel bp) { return true; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return false; }
	#endregion
}
