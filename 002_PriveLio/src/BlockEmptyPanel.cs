/*
 * Rule set for a blocked cell: every query returns a fixed answer regardless of the BoardPanel
 * passed in, marking the cell solid and denying everything else, so no piece can spawn, fall,
 * match, be swapped, be stolen or be destroyed there.
 */
using UnityEngine;

using Holoville.HOTween;

//----------------------------------------------------------------------
// 공간의 블럭(보드)을 나타내는 객체. 
//----------------------------------------------------------------------

public class EmptyPanel : PanelDefinition
{
    //----- Methods -----
    public EmptyPanel()
    {
    }

    /// <summary>
    /// Solid is the only query answered true here, while the ordinary cell answers false to it.
    /// </summary>
    public override bool IsSolid(BoardPanel bp)
    {
        return true;
    }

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
        return false;
    }

    /// <summary>
    /// Unlike the ordinary cell, even a piece here is never destroyable, so every query but IsSolid
    /// is false.
    /// </summary>
    public override bool IsDestroyablePiece(BoardPanel bp)
    {
        return false;
    }
}
