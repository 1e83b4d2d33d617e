/*
 * Base of the four parts of a 2x2 cake: A is the root at the bottom left, B beside it, C above it
 * and D above B. The cake is solid and holds no piece; each part loses a topping per hit or match
 * beside it, and once the cake has no topping left it is eaten whole. The cake goal counts the
 * toppings left.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CakePanel : PanelDefinition
{
	public abstract CAKE_TYPE Type { get; }

	public Board GetRootCake(BoardPanel bp)
	{
		Board bd = bp.Owner;
		switch (Type) {
		case CAKE_TYPE.B:
			return bd.Left;
		case CAKE_TYPE.C:
			return bd.Bottom;
		case CAKE_TYPE.D:
			return bd.Bottom == null ? null : bd.Bottom.Left;
		}
		return bd;
	}

	/// <summary>
	/// The parts of the cake other than bp's.
	/// </summary>
	public List<Board> GetOtherCakes(BoardPanel bp)
	{
		List<Board> cakes = new List<Board>();
		Board root = GetRootCake(bp);
		if (root == null) {
			return cakes;
		}
		foreach (Board bd in new[] { root, root.Right, root.Top, root.Top == null ? null : root.Top.Right }) {
			if (bd != null && bd != bp.Owner && bd.PND is CakePanel) {
				cakes.Add(bd);
			}
		}
		return cakes;
	}

	/// <summary>
	/// The last topping gone takes the whole cake.
	/// </summary>
	protected override void OnHit(BoardPanel bp)
	{
		List<Board> cakes = GetOtherCakes(bp);
		cakes.Add(bp.Owner);
		if (cakes.Exists(bd => bd.Panel.Durability > 0)) {
			JMFRelay.FireOnChangeRemainCake(GM.CakeCount);
			return;
		}
		foreach (Board bd in cakes) {
			bd.Panel.Destroy(false, true, -1);
		}
	}

	protected override void OnPanelDestroy(BoardPanel bp)
	{
		EffectManager.ins.CrushBigBlocker(bp.Owner.Position);
		MissionCollectManager.ins.AnimateGainETC(bp, "Cake", () => {
			JMFRelay.FireOnChangeRemainCake(GM.CakeCount);
		});
	}

	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return true; }
	public override bool IsFallable(BoardPanel bp) { return false; }
	public override bool IsFillable(BoardPanel bp) { return false; }
	public override bool IsMatchable(BoardPanel bp) { return false; }
	public override bool IsStealable(BoardPanel bp) { return false; }
	public override bool IsSwitchable(BoardPanel bp) { return false; }
	public override bool IsDestroyable(BoardPanel bp) { return bp == null || bp.Durability > 0; }
	public override bool IsSplashHitable(BoardPanel bp) { return bp == null || bp.Durability > 0; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return false; }
	#endregion
}
