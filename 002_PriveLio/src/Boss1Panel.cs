/*
 * Rule set and actions for the first boss type, whose cells are solid, hold no piece and only take
 * splash hits. At the start it plays the boss appear animation and then throws blockers onto the
 * cells listed in the level's start blocker list. When angry it does the same with the angry
 * blocker list, without the animation. Both paths build the same blocker description from
 * GetBlocker and pass the board list and the callback to ThrowBlock. If a list is null or empty,
 * the callback runs at once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Boss1Panel : BossPanel
{
    //----- Methods -----
    public Boss1Panel()
    {
    }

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
        get { return BOSS_TYPE.BOSS1; }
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

    public override void OnStartAction(System.Action callback)
    {
        StartCoroutine(Boss.Current.CoAnimateAppearBoss(delegate ()
        {
            // The check runs inside the animation's completion delegate, so even with an empty
            // list the callback waits for the appear animation to finish.
            if (GM.CurrentLevel.startBlockers == null
                || GM.CurrentLevel.startBlockers.Length == 0)
            {
                if (callback != null)
                    callback();
                return;
            }

            List<Board> boards = new List<Board>();
            Dictionary<string, int> attackInfo = new Dictionary<string, int>();

            for (int i = 0, cnt = GM.CurrentLevel.startBlockers.Length; i < cnt; i++)
            {
                // Each entry of startBlockers goes through the GM indexer to find its Board, so
                // the boards keep the order of the level data.
                boards.Add(GM[GM.CurrentLevel.startBlockers[i]]);
            }
            attackInfo = GetBlocker();
            ThrowBlock(boards, attackInfo, callback);
        }));
    }

    public override void OnAngryModeAction(System.Action callback)
    {
        if (GM.CurrentLevel.angryBlockers == null
            || GM.CurrentLevel.angryBlockers.Length == 0)
        {
            if (callback != null)
                callback();
            return;
        }

        List<Board> boards = new List<Board>();
        Dictionary<string, int> attackInfo = new Dictionary<string, int>();

        for (int i = 0, cnt = GM.CurrentLevel.angryBlockers.Length; i < cnt; i++)
        {
            boards.Add(GM[GM.CurrentLevel.angryBlockers[i]]);
        }
        attackInfo = GetBlocker();
        ThrowBlock(boards, attackInfo, callback);
    }

    private Dictionary<string, int> GetBlocker()
    {
        // A fresh dictionary is built on each call, so no two attacks share the same blocker
        // description.
        Dictionary<string, int> result = new Dictionary<string, int>();
        result.Add("isPiece", 2);
        result.Add("number", 6);
        result.Add("color", -1);
        result.Add("strength", 0);
        return result;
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

    /// <summary>
    /// Splash hits are the one thing this cell accepts; every other query, including piece
    /// destruction, answers false.
    /// </summary>
    public override bool IsSplashHitable(BoardPanel bp)
    {
        return true;
    }

    public override bool IsDestroyablePiece(BoardPanel bp)
    {
        return false;
    }
}
