/*
 * Moves the BOSS4 boss as a piece: on each attack it vanishes from the first boss board and
 * reappears on a random cell that IsValidBoard accepts. Spawning, moving and damage by splash
 * or special pieces are all allowed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss4Piece : BossPiece {

	public override BOSS_TYPE Type {
		get{ return BOSS_TYPE.BOSS4; }
	}	

	protected override void OnPieceCreate(GamePiece gp)
	{

		// Each new piece starts with moveCount at zero.
		moveCount = 0;

	}	 

	/// <summary>
	/// 空の場合にスポーンするか否か
	/// </summary>
	/// <returns><c>true</c> if this instance can spawn the specified pt; otherwise, <c>false</c>.</returns>
	/// <param name="pt">Point.</param>
	public override bool CanSpawn(Point pt)
	{
		return true;
	}
	
	/// <summary>
	/// 爆弾型被爆を許可
	/// </summary>
	/// <returns><c>true</c>, if demage by bomb piece was caned, <c>false</c> otherwise.</returns>
	public override bool CanDemageBySplashHit()
	{
		return true;
	}
	
	/// <summary>
	/// スーパーピース型被爆を許可
	/// </summary>
	/// <returns><c>true</c>, if demage by super piece was caned, <c>false</c> otherwise.</returns>
	public override bool CanDemageBySpecialPiece()
	{
		return true;
	}

	public override bool CanMove(Point pt)
	{
		return true;
	}
	
	public override void OnAttackAction(System.Action callback)
	{
		List<Board> bossBds = GM.bossPump.bossBds;
		Move(bossBds, callback);
	}

	public override void Move(List<Board> bossBds, System.Action callback)
	{
		StartCoroutine(CoMove(bossBds, callback));
	
	}

	private IEnumerator CoMove(List<Board> bossBds, System.Action callback)
	{

		// The target is chosen before anything visible changes; with none the boss stays put.
		Board target = BossPanel.GetRandomBoard(IsValidBoard);
		if (target == null) {
			if (callback != null)callback();
			yield break;
		}
		int x = target.X, y = target.Y;
		
		EffectManager.ins.ShowSmokeEffect(bossBds[0].Position);		
		bossBds[0].RemovePiece(0);
		
		// After a 0.3 s pause this same piece is placed on the new cell. With the later 0.5 s
		// wait, the callback fires about 0.8 s after the move starts.
		yield return new WaitForSeconds(0.3f);

		GM[x, y].ResetPiece (this, 0);
		EffectManager.ins.ShowSmokeEffect(GM[x, y].Position);
		
		yield return new WaitForSeconds(0.5f);
		
		if (callback != null)callback();
	}
	

	
}
