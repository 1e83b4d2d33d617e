/*
 * A piece of a colour under a hat, that matches like a normal one; no special piece is ever made
 * on its cell (see PieceDefinition.SwapMysteryPiece), for when the hat goes it reveals a piece
 * there: a kind drawn by the level's randomchangerConvertProbability, or a normal piece.
 */
using UnityEngine;

public class MysteryPiece : PieceDefinition
{
	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		EffectManager.ins.CrushNormalBlock(gp.Position, gp.ColorIndex);
		return effectTime;
	}

	/// <summary>
	/// Puts the revealed piece in the broken one's place, in its colour where the kind has colours.
	/// The level's table gives a weight to each kind in GameManager.PieceTypes order.
	/// </summary>
	public void Reveal(GamePiece gp)
	{
		int[] weights = GM.CurrentLevel.randomchangerConvertProbability;
		int sum = 0;
		if (weights != null) {
			foreach (int weight in weights) sum += weight;
		}
		PieceDefinition pd = GM.GetPieceType<NormalPiece>();
		for (int i = 0, pick = sum > 0 ? SeltaVex.BMTool.Rand(0, sum) : -1; pick >= 0; i++) {
			pick -= weights[i];
			if (pick < 0) pd = GM.PieceTypes[i];
		}
		gp.Reset(pd, pd.isMatchable ? gp.ColorIndex : 0);
		gp.Owner.IsNeedMatchCheck = true;
	}
}
