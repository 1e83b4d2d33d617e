/*
 * Rule set for an ordinary board cell: every query returns a fixed answer and ignores the
 * BoardPanel passed in, so pieces here can fall, spawn, match, be swapped, be stolen and be
 * destroyed, while the cell itself can neither be destroyed nor take splash hits.
 */
using UnityEngine;

using Holoville.HOTween;

using PriveLio.Diagnostics;

public class BasicPanel : PanelDefinition
{
    //----- Methods -----
    public BasicPanel()
    {
    }

    public override bool IsSolid(BoardPanel bp)
    {
        return false;
    }

    // 떨어지는 특성이 존재하는 판.
    public override bool IsFallable(BoardPanel bp)
    {
        return true;
    }

    // 조각이 생성될 수 있는 능력.
    public override bool IsFillable(BoardPanel bp)
    {
        return true;
    }

    // 매치가능한지 여부.
    public override bool IsMatchable(BoardPanel bp)
    {
        return true;
    }

    // 훔치기 아이템의  효과 가능여부.
    public override bool IsStealable(BoardPanel bp)
    {
        return true;
    }

    // 스와이프 가능여부.
    public override bool IsSwitchable(BoardPanel bp)
    {
        return true;
    }

    // 디폴트 타입 판은 경계 타입이 아니기에 절대 파괴되지 않는다.
    public override bool IsDestroyable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsSplashHitable(BoardPanel bp)
    {
        return false;
    }

    /// <summary>
    /// Only the piece on this cell is destroyable; the cell itself always stays.
    /// </summary>
    public override bool IsDestroyablePiece(BoardPanel bp)
    {
        return true;
    }
}
