/*
 * Runs a single-cell boss panel that splash hits and special pieces can damage, and that never
 * moves, falls or matches like a normal cell. On an attack turn the boss jumps to a random cell
 * that IsValidBoard accepts, and copies its panel settings there. ThrowBlock blasts every board
 * along the four diagonals of the first boss board at once. It then clears the old boss boards and
 * has the boss pump rebuild them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss4Panel : BossPanel
{
	public override BOSS_TYPE Type
	{
		get{
			return BOSS_TYPE.BOSS4;
		}
	}
	
	public override bool HasBackground ()
	{
		return false;
	}
	
	/// <summary>
	/// ドークンのBoardは、Splash Hit被爆を許可
	/// </summary>
	/// <returns><c>true</c>, if demage by splash hit was caned, <c>false</c> otherwise.</returns>
	public override bool CanDemageBySplashHit()
	{
		return true;
	}

	public override bool CanDemageBySpecialPiece()
	{
		return true;
	}

	/// <summary>
	/// 死んだ後の攻撃不可設定
	/// </summary>
	/// <returns><c>true</c>, if destroy after die was ised, <c>false</c> otherwise.</returns>
	public override bool IsDestroyAfterDie()
	{
		return true;
	}

	//Bossが攻撃優先度設定
	public override bool IsCustomThrowBlock ()
	{
		return true;
	}
	
	public override void OnStartAction (System.Action callback)
	{
		List<Board>	bossBds = GM.bossPump.bossBds;

		StartCoroutine(Boss.Current.CoAnimateAppearBoss(callback));
	}

	public override void OnAttackAction(System.Action callback)
	{
		List<Board> bossBds = GM.bossPump.bossBds;
		Move(bossBds, callback);
	}

	private void Move(List<Board> bossBds, System.Action callback)
	{
		// A random cell that IsValidBoard accepts; with none the boss stays where it is.
		Board target = GetRandomBoard(IsValidBoard);
		if (target == null) {
			if (callback != null)callback();
			return;
		}
		int x = target.X, y = target.Y;
				
		// The copied settings come from the root of the first boss board's panel. Any piece with a
		// live GameObject on the target is removed before the panel is reset.
		Board prevBossRoot = GetRootBoardPanel(bossBds[0].Panel).Owner;
		BoardPanel bp = prevBossRoot.Panel;
				
		if(GM[x, y].Piece != null && GM[x, y].Piece.GO != null)
		{
			GM[x, y].RemovePiece();
		}
		GM[x, y].ResetPanel(bp.PND, bp.Durability, bp.info, bp.ColorIndex);

		if (callback != null)callback();
	}

	public override void ThrowBlock(Dictionary<string, int> attackInfo, System.Action callback = null)
	{
		List<Board> bossBds = GM.bossPump.bossBds;

		Boss.Current.PrevAttackMove = GM.Moves;

		Board root = bossBds[0];

		EffectManager.ins.ShowXLineEffect(root.Position, 0, LINE_EFFECT_TYPE.NORMAL);

		List<Board> boards1 = root.GetBoardsInDirection(JMF_DIRECTION.UPRIGHT,-1);
		List<Board> boards2 = root.GetBoardsInDirection(JMF_DIRECTION.UPLEFT,-1);
		List<Board> boards3 = root.GetBoardsInDirection(JMF_DIRECTION.DOWNLEFT,-1);
		List<Board> boards4 = root.GetBoardsInDirection(JMF_DIRECTION.DOWNRIGHT,-1);

		float _startDelay = 0;
		
		// Both delays are 0, so every diagonal board is hit at the same moment.
		DestroyBySequencial(boards1, _startDelay, 0);
		DestroyBySequencial(boards2, _startDelay, 0);
		DestroyBySequencial(boards3, _startDelay, 0);
		DestroyBySequencial(boards4, _startDelay, 0);

		ResetBoss(bossBds);		

		if (callback != null)
			callback();
	}

	/// <summary>
	/// Hits boards[i] after startDelay + sequenceDelay × i, skipping the first ignoreCount entries;
	/// e.g. start 0.1 and sequence 0.05 put the third board (i = 2) at 0.2 s.
	/// </summary>
	private void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay, bool isLiner = false, int ignoreCount = 0)
	{
		for (int i = 0; i < boards.Count; i++) {
			if(i < ignoreCount){
				continue;
			}
			boards[i].Hit(_startDelay + (_sequenceDelay * i));
		}
	}

	/// <summary>
	/// Sets each boss board's durability to -1 and invalidates it, then asks the boss pump to reset
	/// its boss boards.
	/// </summary>
	private void ResetBoss(List<Board> bossBds)
	{
		for (int i = 0, max = bossBds.Count; i < max; i++) {
			bossBds[i].Panel.Durability = -1;
			bossBds[i].Panel.Invalidate();
		}

		GM.bossPump.ResetBossBoard();
	}


	#region implemented abstract members of PanelDefinition

	/// <summary>
	/// Solid, and refuses filling, falling, matching, stealing, switching and destruction, yet
	/// IsSplashHitable stays true.
	/// </summary>
	public override bool IsSolid (BoardPanel bp)
	{
		return true;
	}

	public override bool IsFallable (BoardPanel bp)
	{
		return false;
	}

	public override bool IsFillable (BoardPanel bp)
	{
		return false;
	}

	public override bool IsMatchable (BoardPanel bp)
	{
		return false;
	}

	public override bool IsStealable (BoardPanel bp)
	{
		return false;
	}

	public override bool IsSwitchable (BoardPanel bp)
	{
		return false;
	}

	public override bool IsDestroyable (BoardPanel bp)
	{
		return false;
	}

	public override bool IsSplashHitable(BoardPanel bp)
	{
		return true;
	}

	public override bool IsDestroyablePiece (BoardPanel bp)
	{
		return false;
	}

	#endregion
}
