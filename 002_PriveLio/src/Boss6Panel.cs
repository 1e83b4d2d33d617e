/*
 * Walks a 2×2 boss along a random path of up to nine positions, one step every 0.05 s. The start
 * (after the appear animation), angry mode and attack turns all run CoMove. CoMove first plans the
 * whole path from the current root, checking each 2×2 block with IsValidBoard. It then steps
 * along the path, clearing the old block and stamping the saved panel info onto the new one.
 * Finally it resets the boss pump.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;

public class Boss6Panel : BossPanel
{
	public override BOSS_TYPE Type
	{
		get
		{
			return BOSS_TYPE.BOSS6;
		}
	}
	
	public override bool HasBackground ()
	{
		return false;
	}
	
	public override bool CanDemageBySplashHit()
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
				List<Board> bossBds = GM.bossPump.bossBds;
				StartCoroutine(CoMove(bossBds, callback));
            }));
	}
	
	public override void OnAngryModeAction (System.Action callback)
	{
		List<Board> bossBds = GM.bossPump.bossBds;
		StartCoroutine(CoMove(bossBds, callback));
	}
	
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
		List<Board> bossBds = GM.bossPump.bossBds;
        StartCoroutine(CoMove(bossBds, callback));
	}

    private IEnumerator CoMove(List<Board> bossBds, System.Action callback)
    {
		// The four quarters' info is saved first, because ResetBoss clears the old block at each
		// step.
		Board prevBossRoot = GetRootBoardPanel(bossBds[0].Panel).Owner;
        object tmpBPInfo = prevBossRoot.Panel.info;
        object tmpRightBPInfo = prevBossRoot.Right.Panel.info;
        object tmpTopBPInfo = prevBossRoot.Top.Panel.info;
        object tmpRightTopBPInfo = prevBossRoot.Right.Top.Panel.info;
        int x = prevBossRoot.PT.X, y = prevBossRoot.PT.Y;

 		// Direction codes are 0 Top, 1 Bottom, 2 Left and 3 Right. A code is dropped from indexes
 		// when it fails from the current cell.
 		List<int> indexes = new List<int>(){ 0,1,2,3};
        Board bd = prevBossRoot;
        List<Board> bds = new List<Board>() { bd };
        int rand = -1, prevRand = -1, prev2Rand = -1;
        bool isUpper = false, isLower = false;
        // At most 21 tries, and the path stops growing at nine boards, the starting root included.
        for (int i = 0; i <= 20 && bds.Count < 9; i++)
        {
            // Every direction failed from the current cell, so the walk ends early.
            if (indexes.Count == 0)break;
            rand = indexes[Random.Range(0, indexes.Count)];
            switch (rand)
            {
                case 0: bd = GM[x, y].Top; break;
                case 1: bd = GM[x, y].Bottom; break;
                case 2: bd = GM[x, y].Left; break;
                default: bd = GM[x, y].Right; break;
            }
            // The first vertical step fixes the vertical direction for the whole walk: after
            // moving up, down is refused, and the reverse.
            if (isUpper && rand == 1)
            {
                indexes.Remove(rand);
                continue;
            }
            if (isLower && rand == 0)
            {
                indexes.Remove(rand);
                continue;
            }

            // Three identical steps in a row are refused; e.g. Right, Right, then Right drops
            // Right for this cell.
            if (prev2Rand > -1 && prevRand > -1 && prev2Rand == prevRand && prevRand == rand)
            {
                indexes.Remove(rand);
                continue;
            }
            
            // && stops at the first failure, so bd.Top is known to be non-null before bd.Top.Right
            // is read. The block anchored at bd must be new to the path and fully accepted.
            if (bd != null && !bds.Contains(bd) && IsValidBoard(bd) && IsValidBoard(bd.Top) && IsValidBoard(bd.Right) && IsValidBoard(bd.Top.Right))
            {
                x = bd.PT.X; y = bd.PT.Y;
                prev2Rand = prevRand;
                prevRand = rand;
                if (!isLower && rand == 0)isUpper = true;
                if (!isUpper && rand == 1)isLower = true;
                bds.Add(bd);
                // A successful step restores all four directions for the next cell.
                indexes = new List<int>() { 0, 1, 2,3 };
            }
            else
            {
                indexes.Remove(rand);
            }
        }
        Debugger.Assert(bds.Count > 0, "Boss6Panel.CoMove.bds.Count is 0");
        int cnt = bds.Count;
        // Step i moves from bds[i-1] to bds[i]; a path of five boards gives four steps, about 0.2
        // s.
        for (int i = 1; i < cnt; i++)
        {
            prevBossRoot = bds[i-1];
            x = bds[i].PT.X;y = bds[i].PT.Y;
            ResetBoss(bds[i - 1]);
            if (GM[x, y].Piece != null && GM[x, y].Piece.GO != null)
            {
                GM[x, y].RemovePiece();
            }
            // Each quarter gets this definition, durability 0, its saved info and color index -1,
            // after any live piece on the cell is removed.
            GM[x, y].ResetPanel(this, 0, tmpBPInfo, -1);

            if (GM[x + 1, y].Piece != null && GM[x + 1, y].Piece.GO != null)
            {
                GM[x + 1, y].RemovePiece();
            }
            GM[x + 1, y].ResetPanel(this, 0, tmpRightBPInfo, -1);

            if (GM[x, y + 1].Piece != null && GM[x, y + 1].Piece.GO != null)
            {
                GM[x, y + 1].RemovePiece();
            }
            GM[x, y + 1].ResetPanel(this, 0, tmpTopBPInfo, -1);

            if (GM[x + 1, y + 1].Piece != null && GM[x + 1, y + 1].Piece.GO != null)
            {
                GM[x + 1, y + 1].RemovePiece();
            }
            GM[x + 1, y + 1].ResetPanel(this, 0, tmpRightTopBPInfo, -1);
            yield return new WaitForSeconds(0.05f);
        }
        
		// The pump reset and the callback run only after the whole path has been walked.
		GM.bossPump.ResetBossBoard();

		if (callback != null)callback();
	}

    /// <summary>
    /// True when the board exists and its panel definition is none of the listed types. The
    /// exact-type comparison means subclasses of those types are not excluded.
    /// </summary>
    public bool IsValidBoard(Board bd)
    {
        if (bd != null && !bd.PND.GetType().Equals(typeof(EmptyPanel)) && !bd.PND.GetType().Equals(typeof(CreatorPanel)) &&
            !bd.PND.GetType().Equals(typeof(CreatorSpiralPanel)) && !bd.PND.GetType().Equals(typeof(CreatorPiecePanel)) && 
            !bd.PND.GetType().Equals(typeof(InvisibleObstructionPanel)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the 2×2 block anchored at bd: bd, its Right, its Top and Top.Right.
    /// </summary>
    private void ResetBoss(Board bd)
    {
        List<Board> bossBds = new List<Board>() { bd, bd.Right, bd.Top, bd.Top.Right };
		for (int i = 0, max = bossBds.Count; i < max; i++) {
			bossBds[i].Panel.Durability = -1;
			bossBds[i].Panel.Invalidate();
		}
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
