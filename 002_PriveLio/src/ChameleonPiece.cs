/*
 * A piece that matches like a normal one and takes another colour at the end of each turn
 * (ChameleonPump).
 */
using System;
using UnityEngine;

public class ChameleonPiece : PieceDefinition
{
	public void Change(GamePiece gp, Action<Board> onComplete)
	{
		Board bd = gp.Owner;
		bd.ChangeColorPiece(this, GM.GetRandomColorIndex(gp.ColorIndex));
		if (onComplete != null) onComplete(bd);
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		EffectManager.ins.CrushNormalBlock(gp.Position, gp.ColorIndex);
		return effectTime;
	}
}
