/*
 * Turn stage that, once every board cell is stable, converts the normal piece on each glazer-panel
 * cell through an animated change. A counter of changes in flight keeps Next returning this pump
 * until every completion callback has fired. A flag then sends the flow to the end phase. A pass
 * that converts nothing hands over to the special offer pump instead. ResetPump builds the glazer
 * cell list, so it must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlazerPump : GamePump
{
    #region PROPERTIES

    /// <summary>
    /// Changes started but not yet finished; each completion callback lowers it by one.
    /// </summary>
    private int transformCount;
    /// <summary>
    /// Set when a pass started changes, so the first call after they all finish goes to the end
    /// phase.
    /// </summary>
    private bool transformed;

    #endregion

    #region CONFIG

    private List<Board> glazers = new List<Board>();

    #endregion

    #region CONSTRUCTOR

    public GlazerPump()
    {
    }

    #endregion

    #region INHERIT METHODS

    public override PUMP_STATE State
    {
        get
        {
            return PUMP_STATE.GLAZER;
        }
    }

    public override GamePump Next()
    {
        if (transformCount > 0)
        {
            return this;
        }

        if (transformed)
        {
            transformed = false;
            return GetNextPhaseOfEnd();
        }

        if (!GM.IsAllBoardStable)
        {
            return this;
        }

        foreach (Board item in glazers)
        {
            if (!item.IsFilled)
            {
                continue;
            }

            if (item.PD == null || !(item.PD is NormalPiece))
            {
                continue;
            }

            if (item.Piece == null)
            {
                continue;
            }

            item.State = Board.STATE.SWAP;

            // Raised before the call, so the count stays correct even if the callback runs at
            // once.
            transformCount++;
            item.ChangeDoubleLifePiece((_bd) =>
            {
                transformCount--;
                _bd.IsNeedMatchCheck = true;
                _bd.State = Board.STATE.STABLE;
            });
        }

        if (transformCount > 0)
        {
            transformed = true;
            return this;
        }

        return GM.specialOfferpump;
    }

    public override void ResetPump()
    {
        transformCount = 0;
        transformed = false;
        InitGlazer();
    }

    #endregion

    #region GLAZER

    private void InitGlazer()
    {
        glazers.Clear();

        foreach (Board item in GM.Boards)
        {
            if (item.PND is GlazerPanel)
            {
                glazers.Add(item);
            }
        }
    }

    #endregion
}
