/*
 * Multi-blocker layer that never spawns by itself; destroying it plays the spiral sound and a
 * crush effect with argument 0, reporting 0.2 seconds.
 */
using UnityEngine;

public class JollyfishPiece : BlockerPiece
{
	public override BLOCKER_TYPE Type
	{
		get 
		{
			return BLOCKER_TYPE.MULTI_BLOCKER_1;
		}
	}
	public override int AfterPieceIndex
	{
		get
		{
			return -1;
		}
	}
	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		BMSoundHelper.Play("spiralsnow_destroy");
		EffectManager.ins.CrushMultiBlocker(gp.Position, 0);
		return 0.2f;
	}

	public override bool CanSpawn(Point pt)
	{
		return false;
	}
}
