/*
 * Treasure piece for SINKER_1 that plays a creation sound only during play and caps spawns at the
 * level's target.
 */
using UnityEngine;
public class IcePopPiece : TreasurePiece
{
	public override SINKER_TYPE Type
	{
		get 
		{ 
			return SINKER_TYPE.SINKER_1;
		}
	}

	protected override void OnPieceCreate(GamePiece gp)
	{
		// Creation in any other game state stays silent.
		if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY) BMSoundHelper.Play("5m");
	}

	public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return effectTime;
	}

	public override bool CanSpawn()
	{
		int index = (int)Type;
		if (GM.TreasureCounts[index] + Block.TotalCount_Sinker1 >= JMFUtils.GM.CurrentLevel.sinkers[index]) return false;
		return true;
	}
}
