/*
 * Locks a piece in its cell and reports cages as they break. Both counts scan every cell of the
 * 9×9 grid. When a cage is destroyed, the remaining count, leaving out the breaking panel, goes to
 * onChangeRemainCage once the mission gain animation ends.
 */
using UnityEngine;

/// <summary>
/// 移動制限パズルのパネル
/// </summary>
public class CagePanel : PanelDefinition
{
    /// <summary>
    /// Recounts on every access by checking all 81 cells.
    /// </summary>
    public static int TotalCount
    {
        get
        {
            int cnt = 0;
            for (int x = 0; x < GameManager.WIDTH; x++)
            {
                for (int y = 0; y < GameManager.HEIGHT; y++)
                {
                    if (JMFUtils.GM[x, y].Panel.PND is CagePanel)
                    {
                        cnt++;
                    }
                }
            }
            return cnt;
        }
    }

    /// <summary>
    /// Skips exceptBoard while it still holds a CagePanel; e.g. with three cages, destroying one
    /// reports 2.
    /// </summary>
    private static int GetCount(BoardPanel exceptBoard)
    {
        int cnt = 0;
        for (int x = 0; x < GameManager.WIDTH; x++)
        {
            for (int y = 0; y < GameManager.HEIGHT; y++)
            {
                if (JMFUtils.GM[x, y].Panel == exceptBoard && JMFUtils.GM[x, y].Panel.PND is CagePanel)
                {
                    continue;
                }
                else if (JMFUtils.GM[x, y].Panel.PND is CagePanel)
                {
                    cnt++;
                }
            }
        }
        return cnt;
    }


    protected override void OnPanelDestroy(BoardPanel bp)
    {
        var remainCount = GetCount(bp);
        if (remainCount >= 0)
        {
            // The relay fires from the animation callback, so the remaining count is announced
            // after the gain animation.
            MissionCollectManager.ins.AnimateGainETC(bp, "Cage", () => 
            {
                JMFRelay.onChangeRemainCage(remainCount);
            });
        }
    }


    protected override void OnHit(BoardPanel bp)
    {
        BMSoundHelper.Play("spiralsnow_destroy", false, 1f);        
    }

    public override float ShowHitEffect(BoardPanel bp, int matchColor)
    {
        EffectManager.ins.CrushCage(bp.Owner.Position);

        return 0f;        
    }

    #region PanelDefinition 実装

    /// <summary>
    /// Matchable and fillable but neither fallable nor switchable, so the piece stays in place. It
    /// can be destroyed, but not by splash hits.
    /// </summary>
    public override bool IsSolid(BoardPanel bp)
    {
        return true;
    }

    public override bool IsFillable(BoardPanel bp)
    {
        return true;
    }

    public override bool IsFallable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsMatchable(BoardPanel bp)
    {
        return true;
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
        return true;
    }

    public override bool IsSplashHitable(BoardPanel bp)
    {
        return false;
    }

    public override bool IsDestroyablePiece(BoardPanel bp)
    {
        return false;
    }

    #endregion
}
