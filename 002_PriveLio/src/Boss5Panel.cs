/*
 * Runs a 2×2 boss panel that drops blocker pieces and relocates. At the start it plays the appear
 * animation, then throws blockers. In angry mode it moves, then throws. On a normal attack turn it
 * moves only in angry idle mode and otherwise just calls back. Special pieces damage it; splash
 * hits do not.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss5Panel : BossPanel
{
	public override BOSS_TYPE Type
	{
		get
		{
			return BOSS_TYPE.BOSS5;
		}
	}
	
	public override bool HasBackground()
	{
		return false;
	}

	public override bool CanDemageBySplashHit ()
	{
		return false;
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
	
	public override void OnStartAction(System.Action callback)
	{
		StartCoroutine(Boss.Current.CoAnimateAppearBoss(() => 				              
	    {
			List<Board>	bossBds = new List<Board>();
	        var blocker = GetBlocker();
	        ThrowBlock(null, 4, blocker, callback);
		}));
	}

	public override void OnAngryModeAction (System.Action callback)
	{
		List<Board>	bossBds = GM.bossPump.bossBds;
		Move(bossBds, () => {

			List<Board>	emptyBds = new List<Board>();
			var blocker = GetBlocker();
			ThrowBlock(null, 4, blocker, callback);
		});
	}

	/// <summary>
	/// Builds a new dictionary on every call, and its keys and values go straight to the base
	/// ThrowBlock overload.
	/// </summary>
	private Dictionary<string, int> GetBlocker()
	{
		Dictionary<string, int> blocker = new Dictionary<string, int>();
		blocker.Add("isPiece", 2);
		blocker.Add("number", 6);
		blocker.Add("color", -1);
		blocker.Add("strength", 2);

		return blocker;
	}

	public override void OnAttackAction(System.Action callback)
	{
		if (Boss.Current.IsAngryIdleMode) {
			List<Board> bossBds = GM.bossPump.bossBds;
			Move(bossBds, callback);
		}else{
			if (callback != null)callback();
		}
	}
	
	private void Move(List<Board> bossBds, System.Action callback)
	{
		// A random anchor in 0..7, so x+1 and y+1 stay inside the 9×9 grid; e.g. x = 7 gives a right
		// column of 8. All four cells of the block must pass IsValidBoard; with no such block the
		// boss stays where it is.
		Board target = GetRandomBoard((bd) => bd.X < 8 && bd.Y < 8 && IsValidBoard(bd) && IsValidBoard(bd.Right) && IsValidBoard(bd.Top) && IsValidBoard(bd.Top.Right));
		if (target == null) {
			if (callback != null)callback();
			return;
		}
		int x = target.X, y = target.Y;
		
		// Each quarter copies the matching quarter of the old block: root to (x, y), Right to
		// (x+1, y), Top to (x, y+1) and Right.Top to (x+1, y+1).
		Board prevBossRoot = GetRootBoardPanel(bossBds[0].Panel).Owner;
		BoardPanel bp = prevBossRoot.Panel;
		
		if(GM[x, y].Piece != null && GM[x, y].Piece.GO != null)
		{
			GM[x, y].RemovePiece();
		}
		GM[x, y].ResetPanel(bp.PND, bp.Durability, bp.info, bp.ColorIndex);
		
		if(GM[x + 1, y].Piece != null && GM[x + 1, y].Piece.GO != null)
		{
			GM[x + 1, y].RemovePiece();
		}
		bp = prevBossRoot.Right.Panel;
		GM[x+1, y].ResetPanel(bp.PND, bp.Durability, bp.info, bp.ColorIndex);
		
		if(GM[x, y+1].Piece != null && GM[x, y+1].Piece.GO != null)
		{
			GM[x, y+1].RemovePiece();
		}
		bp = prevBossRoot.Top.Panel;
		GM[x, y+1].ResetPanel(bp.PND, bp.Durability, bp.info, bp.ColorIndex);
		
		if(GM[x+1, y+1].Piece != null && GM[x+1, y+1].Piece.GO != null)
		{
			GM[x+1, y+1].RemovePiece();
		}
		bp = prevBossRoot.Right.Top.Panel;
		GM[x+1, y+1].ResetPanel(bp.PND, bp.Durability, bp.info, bp.ColorIndex);
		
		// ResetBoss runs only after all four old panels were read, because it sets their
		// durability to -1.
		ResetBoss(bossBds);
		
		if (callback != null)callback();
	}
	
	/// <summary>
	/// Clears every old boss board, then has the pump reset its boss board list.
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
	/// Solid and closed to every interaction except splash hits on the panel.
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
