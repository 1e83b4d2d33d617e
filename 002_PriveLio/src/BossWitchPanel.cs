/*
 * Describes a solid panel that refuses every interaction: nothing falls into it, fills it,
 * matches, is stolen, switches or is destroyed there.
 */
using UnityEngine;

public class BossWitchPanel : PanelDefinition
{
    public override bool IsSolid(BoardPanel bp)
    {
        return true;
    }

    public override bool IsFallable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsFillable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsMatchable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsStealable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsSwitchable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsDestroyable(BoardPanel bp)
    {
        return false;
    }

    /// <summary>
    /// Unlike the numbered boss panels, it also refuses splash hits.
    /// </summary>
    public override bool IsSplashHitable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsDestroyablePiece(BoardPanel bp)
    {
        return false;
    }
}
