/*
 * A piece of a colour under a hat, that matches like a normal one; no special piece is ever made
 * on its cell (see PieceDefinition.SwapMysteryPiece).
 */
using UnityEngine;

public class MysteryPiece : PieceDefinition
{
	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		EffectManager.ins.CrushNormalBlock(gp.Position, gp.ColorIndex);
		return effectTime;
	}
}
