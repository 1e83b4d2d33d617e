/*
 * Rule set and actions for the third boss type, a 2x2 boss that walks sideways and throws coloured
 * blocks. At the start (after the appear animation) and on each regular attack, CoMove slides the
 * boss one column at a time along its row. Each step clears the old cells, removes pieces in the
 * new cells and gives them this panel definition with the saved per-cell info. GM.bossPump then
 * rebuilds its boss board list. ThrowBlock picks a random free 2x2 area and animates four blocks
 * onto it, converting each board when its block lands. IsValidBoard is the shared test for
 * cells that may be walked onto or hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PriveLio.Diagnostics;
using Holoville.HOTween;

public class Boss3Panel : BossPanel
{
    //----- Properties -----
    //---------------------------------------------------------------------
    // Method  : HasBackground()
    // Synopsis: 해당 Panel이 배경이미지를 가지고 있는지를 체크한다.
    // Return  : bool형 - 배경이미지를 가지고 있으면 true, 없으면 false를 리턴한다.
    //---------------------------------------------------------------------
    public override bool HasBackground()
    {
        return false;
    }

    public override BOSS_TYPE Type
    {
        get { return BOSS_TYPE.BOSS3; }
    }

    public override bool CanDemageBySplashHit()
    {
        return true;
    }

    public override bool CanDemageBySpecialPiece()
    {
        return true;
    }

    public override bool IsDestroyAfterDie()
    {
        return true;
    }

    public override bool IsCustomThrowBlock()
    {
        return true;
    }

    public override void ThrowBlock(Dictionary<string, int> attackInfo, System.Action callback = null)
    {
        List<Board> boards = GM.bossPump.bossBds;
        Boss.Current.PrevAttackMove = GM.Moves;

        // 1차 시도 : 2x2 칸
        List<Board> targetBoards = new List<Board>();
        // Random.Range with ints excludes the maximum, so the bottom-left corner comes from
        // columns 0 to 7 and rows 0 to 6, and the 2x2 extends one cell up and one right from it.
        int x = UnityEngine.Random.Range(0, 8);
        int y = UnityEngine.Random.Range(0, 7);
        Board targetBoard;

        // Up to 20 random corners are tried, and a corner is taken only if it and its Top, Right
        // and Top.Right neighbours all pass IsValidBoard; if all 20 fail, the list was cleared
        // on the last miss, so the private ThrowBlock only runs the callback.
        for (int i = 0; i < 20; i++)
        {
            targetBoard = GM[x, y];
            if (targetBoard != null && IsValidBoard(targetBoard)
                           && IsValidBoard(targetBoard.Top)
                           && IsValidBoard(targetBoard.Right)
                           && IsValidBoard(targetBoard.Top.Right))
            {
                // The order is corner, top, right, top-right, so the last board thrown at, which
                // triggers the callback, is the top-right cell.
                targetBoards.Add(targetBoard);
                targetBoards.Add(targetBoard.Top);
                targetBoards.Add(targetBoard.Right);
                targetBoards.Add(targetBoard.Top.Right);
                break;
            }
            else
            {
                targetBoards.Clear();
                x = UnityEngine.Random.Range(0, 8);
                y = UnityEngine.Random.Range(0, 7);
            }
        }

        ThrowBlock(targetBoards, -1, attackInfo, callback);
    }

    private void ThrowBlock(List<Board> targetBoards, int attackCount, Dictionary<string, int> _attackInfo,
                            System.Action callback = null)
    {
        Dictionary<string, int> attackInfo = new Dictionary<string, int>(_attackInfo);

        if (targetBoards.Count == 0)
        {
            if (callback != null)
                callback();
            return;
        }

        Boss.Current.PrevAttackMove = GM.Moves;
        Boss.Current.ShowAnimation("attack");
        BMSoundHelper.Play("yeti_attack");

        // With color 0, three distinct colours are drawn from GM.colorIndices and the first is
        // added twice, e.g. drawing 3, then 1, then 4 gives [3, 3, 1, 4]; any other value fills
        // all four entries with that one colour.
        List<int> colors = new List<int>();
        if (attackInfo["color"] == 0)
        {
            List<int> usableColors = new List<int>(GM.colorIndices);
            for (int i = 0; i < 3; ++i)
            {
                int color = usableColors[SeltaVex.BMTool.Rand(0, usableColors.Count)];
                colors.Add(color);
                usableColors.Remove(color);

                if (i == 0)
                {
                    colors.Add(color);
                }
            }
        }
        else
        {
            colors.Add(attackInfo["color"]);
            colors.Add(attackInfo["color"]);
            colors.Add(attackInfo["color"]);
            colors.Add(attackInfo["color"]);
        }

        Board lastBoard = targetBoards[targetBoards.Count - 1];
        for (int i = 0; i < targetBoards.Count; i++)
        {
            Board board = targetBoards[i];
            // Each board takes a random remaining entry and List.Remove drops one occurrence of
            // it, so with [3, 3, 1, 4] two cells of the 2x2 get colour 3 and one each gets 1 and
            // 4.
            int color = colors[SeltaVex.BMTool.Rand(0, colors.Count)];
            colors.Remove(color);

            GameObject attackBlock = GetAttackBlock(attackInfo,
                                                    color,
                                                    board.Panel[BoardPanel.TYPE.DEFAULT].transform.localScale);
            AnimateThrowBlock(attackInfo, attackBlock, board, color,
                              delegate (object _param)
                              {
                                  Dictionary<string, object> param = (Dictionary<string, object>)_param;
                                  Board bd = (Board)param["board"];
                                  int cl = (int)param["color"];
                                  // The callback is tied to the last board in the list and is
                                  // called before ConvertBoard for that board, so when it runs the
                                  // last cell is not yet converted.
                                  if (lastBoard == bd && callback != null)
                                  {
                                      callback();
                                  }

                                  ConvertBoard(bd, attackInfo, cl);

                                  // If the converted cell now holds a time bomb, its fall-back
                                  // time comes from the level default when that is positive and is
                                  // 9 otherwise, and the board is flagged for a match check.
                                  if (bd.IsFilled == true && bd.PD is TimeBombPiece)
                                  {
                                      if (GM.CurrentLevel.defaultFallBackTime > 0)
                                      {
                                          bd.Piece.FallBackTime = GM.CurrentLevel.defaultFallBackTime;
                                      }
                                      else
                                      {
                                          bd.Piece.FallBackTime = 9;
                                      }

                                      bd.IsNeedMatchCheck = true;
                                  }
                              });
        }
    }

    public override void OnStartAction(System.Action callback)
    {
        StartCoroutine(Boss.Current.CoAnimateAppearBoss(delegate ()
        {
            List<Board> bossBds = GM.bossPump.bossBds;
            StartCoroutine(CoMove(bossBds, callback));
        }));
    }

    public override void OnAttackAction(System.Action callback)
    {
        List<Board> bossBds = GM.bossPump.bossBds;
        StartCoroutine(CoMove(bossBds, callback));
    }

    IEnumerator CoMove(List<Board> bossBds, System.Action callback)
    {
        Board prevBossRoot = GetRootBoardPanel(bossBds[0].Panel).Owner;
        // The info of all four boss cells is read once before moving, because each step clears the
        // old cells first; every step then reuses these four objects for the new cells.
        object tmpBPInfo = prevBossRoot.Panel.info;
        object tmpRightBPInfo = prevBossRoot.Right.Panel.info;
        object tmpTopBPInfo = prevBossRoot.Top.Panel.info;
        object tmpRightTopBPInfo = prevBossRoot.Right.Top.Panel.info;


        int x = prevBossRoot.PT.X;
        int y = prevBossRoot.PT.Y;

        Board bd = prevBossRoot;
        List<Board> bds = new List<Board>();
        bds.Add(bd);

        // The direction is a coin flip, forced right when the root is left of column 3 and left
        // when it is right of column 6, e.g. a root at x = 2 always moves right.
        bool isRight = UnityEngine.Random.Range(0, 2) == 1 ? true : false;
        if (x < 3) { isRight = true; }
        if (x > 6) { isRight = false; }

        // The path starts with the current root and grows by one column while the next 2x2 passes
        // IsValidBoard, the boss's own cells aside (the first step overlaps them); it holds at
        // most 9 entries, so the boss moves at most 8 columns.
        Func<Board, bool> isFree = (b) => b != null && (b.PND == this || IsValidBoard(b));
        for (int i = 0; i < 9 && bds.Count < 9; ++i)
        {
            // 방어 코드 : 최소 4칸까지 이동 유도 
            if (bds.Count > 3)
            {
                int isMove = UnityEngine.Random.Range(0, 2);
                if (isMove == 0)
                {
                    break;
                }
            }

            x = isRight == true ? x + 1 : x - 1;
            bd = GM[x, y];

            if (bd != null && !bds.Contains(bd) && isFree(bd) && isFree(bd.Top)
                           && isFree(bd.Right) && isFree(bd.Top.Right))
            {
                bds.Add(bd);
            }
            else
            {
                break;
            }
        }

        PriveLio.Diagnostics.Debugger.Assert(bds.Count > 0, "Boss3Panel.CoMove.bds.Count is 0");

        List<Board> tempBossBds = new List<Board>();
        // Each step clears the previous 2x2 before filling the new one, because the two share a
        // column (moving right from x = 4 to 5 shares column 5), and clearing after filling would
        // wipe that shared column.
        for (int i = 1, cnt = bds.Count; i < cnt; ++i)
        {
            prevBossRoot = bds[i - 1];
            x = bds[i].PT.X;
            y = bds[i].PT.Y;

            tempBossBds = new List<Board>(new Board[]{ bds[i-1],
                                                       bds[i-1].Right,
                                                       bds[i-1].Top,
                                                       bds[i-1].Top.Right});

            ResetBoss(tempBossBds);

            if (GM[x, y].Piece != null && GM[x, y].Piece.GO != null)
            {
                GM[x, y].RemovePiece();
            }
            GM[x, y].ResetPanel(this, 0, tmpBPInfo);

            if (GM[x + 1, y].Piece != null && GM[x + 1, y].Piece.GO != null)
            {
                GM[x + 1, y].RemovePiece();
            }
            GM[x + 1, y].ResetPanel(this, 0, tmpRightBPInfo);

            if (GM[x, y + 1].Piece != null && GM[x, y + 1].Piece.GO != null)
            {
                GM[x, y + 1].RemovePiece();
            }
            GM[x, y + 1].ResetPanel(this, 0, tmpTopBPInfo);

            if (GM[x + 1, y + 1].Piece != null && GM[x + 1, y + 1].Piece.GO != null)
            {
                GM[x + 1, y + 1].RemovePiece();
            }
            GM[x + 1, y + 1].ResetPanel(this, 0, tmpRightTopBPInfo);

            yield return new WaitForSeconds(0.05f);
        }

        // With only the root in the path the loop above never runs, so the boss stays put, yet the
        // board list is still rebuilt and the callback still runs.
        GM.bossPump.ResetBossBoard();

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Returns true for a usable cell: not null, not a time bomb, not a boss cell and not one of
    /// the listed panel types, which are matched by exact type.
    /// </summary>
    public bool IsValidBoard(Board bd)
    {
        if (bd != null
            && !bd.PND.GetType().Equals(typeof(EmptyPanel))
            && !bd.PND.GetType().Equals(typeof(CreatorPanel))
            && !bd.PND.GetType().Equals(typeof(CreatorSpiralPanel))
            && !bd.PND.GetType().Equals(typeof(CreatorPiecePanel))
            && !(bd.PD is TimeBombPiece)                                             // TimeBomb 제외
            && !(bd.PND is BossPanel)
            && !bd.PND.GetType().Equals(typeof(InvisibleObstructionPanel)))
        {
            return true;
        }
        return false;
    }
    private void ResetBoss(List<Board> bossBds)
    {
        for (int i = 0, cnt = bossBds.Count; i < cnt; ++i)
        {
            bossBds[i].Panel.Durability = -1;
            bossBds[i].Panel.Invalidate();
        }

        GM.bossPump.ResetBossBoard();
    }

    public override bool IsSolid(BoardPanel bp)
    {
        return true;
    }

    // 떨어지는 특성이 존재하는 판.
    public override bool IsFallable(BoardPanel bp)
    {
        return false;
    }

    // 조각이 생성될 수 있는 능력.
    public override bool IsFillable(BoardPanel bp)
    {
        return false;
    }

    // 매치가능한지 여부.
    public override bool IsMatchable(BoardPanel bp)
    {
        return false;
    }

    // 훔치기 아이템의  효과 가능여부.
    public override bool IsStealable(BoardPanel bp)
    {
        return false;
    }

    // 스와이프 가능여부.
    public override bool IsSwitchable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsDestroyable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsSplashHitable(BoardPanel bp)
    {
        return true;
    }

    public override bool IsDestroyablePiece(BoardPanel bp)
    {
        return false;
    }
}
