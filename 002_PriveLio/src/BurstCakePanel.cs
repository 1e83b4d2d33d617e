/*
 * Base of the four parts of a 2x2 burst cake: A is the root at the bottom left, B beside it, C
 * above it and D above B. The cake is solid and holds no piece; a hit or a match beside any part
 * takes a layer off every part at once, so the parts break together; each of B, C and D that
 * breaks is collected for the cake goal.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BurstCakePanel : PanelDefinition
{
	public abstract BURST_CAKE_TYPE Type { get; }

	public Board GetRootCake(BoardPanel bp)
	{
		Board bd = bp.Owner;
		switch (Type) {
		case BURST_CAKE_TYPE.B:
			return bd.Left;
		case BURST_CAKE_TYPE.C:
			return bd.Bottom;
		case BURST_CAKE_TYPE.D:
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
			if (bd != null && bd != bp.Owner && bd.PND is BurstCakePanel) {
				cakes.Add(bd);
			}
		}
		return cakes;
	}

	static bool bursting;

	/// <summary>
	/// The other parts take the same hit.
	/// </summary>
	public override float ShowHitEffect(BoardPanel bp, int matchColor)
	{
		if (!bursting) {
			bursting = true;
			foreach (Board bd in GetOtherCakes(bp)) {
				bd.Panel.Destroy(false, true, matchColor);
			}
			bursting = false;
		}
		return 0f;
	}

	protected override void OnHit(BoardPanel bp)
	{
		if (!bursting) {
			JMFRelay.FireOnChangeRemainBurstCake(GM.BurstCakeCount);
		}
	}

	protected override void OnPanelDestroy(BoardPanel bp)
	{
		MissionCollectManager.ins.AnimateGainETC(bp, "BurstCake", () => {
			JMFRelay.FireOnChangeRemainBurstCake(GM.BurstCakeCount);
		});
	}

	#region implemented abstract members of PanelDefinition
	public override bool IsSolid(BoardPanel bp) { return true; }
	public override bool IsFallable(BoardPanel bp) { return false; }
	public override bool IsFillable(BoardPanel bp) { return false; }
	public override bool IsMatchable(BoardPanel bp) { return false; }
	public override bool IsStealable(BoardPanel bp) { return false; }
	public override bool IsSwitchable(BoardPanel bp) { return false; }
	public override bool IsDestroyable(BoardPanel bp) { return true; }
	public override bool IsSplashHitable(BoardPanel bp) { return true; }
	public override bool IsDestroyablePiece(BoardPanel bp) { return false; }
	#endregion
}
