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
		int index = weights != null ? SeltaVex.BMTool.RandByWeight(weights) : -1;
		PieceDefinition pd = index >= 0 ? GM.PieceTypes[index] : GM.GetPieceType<NormalPiece>();
		gp.Reset(pd, pd.isMatchable ? gp.ColorIndex : 0);
		gp.Owner.IsNeedMatchCheck = true;
	}
}
