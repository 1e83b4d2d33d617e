/*
 * Awards a special piece once the collected-block count reaches its target. It picks a random
 * normal piece, preferring the collected color, and flies a sprite from the offer image to that
 * cell. When the flight ends, it replaces the piece and resets the counter. A processing flag
 * makes Next return this pump for the whole animation, so only one award runs at a time. The
 * tween's completion callback clears that flag and refreshes the offer progress.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SpecialOfferPump : GamePump
{
    #region PROPERTIES

    /// <summary>
    /// True from the start of an award until its tween completes; while it is set, Next waits
    /// instead of starting another award.
    /// </summary>
    private bool processing;

    #endregion

    #region CONFIG

    private List<Board> candidatsBlocks = new List<Board>();

    #endregion

    #region CONSTRUCTOR

    public SpecialOfferPump()
    {
    }

    #endregion

    #region INHERIT METHODS

    public override PUMP_STATE State
    {
        get
        {
            return PUMP_STATE.SPECIAL_OFFER;
        }
    }

    public override void ResetPump()
    {
        candidatsBlocks.Clear();
    }

    #endregion

    #region SPECIAL OFFER

    /// <summary>
    /// Both returns hand back the shared candidatsBlocks list, refilled on every call. Pieces of
    /// the collected color win, and any normal piece is used only when none match.
    /// </summary>
    private List<Board> GetCandidates(int _colorIndex)
    {
        // normal pieces of the collected color
        candidatsBlocks.Clear();
        for (int i = 0; i < GM.Boards.Length; i++)
        {
            if (GM.Boards[i].PD is NormalPiece && GM.Boards[i].ColorIndex == _colorIndex)
            {
                candidatsBlocks.Add(GM.Boards[i]);
            }
        }

        // none of that color
        if (candidatsBlocks.Count == 0)
        {
            // fall back to any normal piece
            for (int i = 0; i < GM.Boards.Length; i++)
            {
                if (GM.Boards[i].PD is NormalPiece)
                {
                    candidatsBlocks.Add(GM.Boards[i]);
                }
            }

            return candidatsBlocks;
        }

        return candidatsBlocks;
    }

    #endregion

    #region INHERIT METHODS

    public override GamePump Next()
    {
        if (!GM.isSpecaialOfferGame)
        {
            return GetNextPhaseOfEnd();
        }

        if (processing)
        {
            return this;
        }

        // The award proceeds once the count reaches the target: with a target of 10, a count of 10
        // awards, while 9 moves on.
        if (GM.howManyTargetBlockForSpecialOffer > GM.currentCollectingBlockNumberForSpecialOffer)
        {
            return GetNextPhaseOfEnd();
        }
        
        processing = true;

        var candidats = this.GetCandidates(GM.collectedBlockForSpecialOffer);
        // candidats is the same list as candidatsBlocks, so the index is drawn uniformly from the
        // candidates.
        var bd = candidats[UnityEngine.Random.Range(0, candidatsBlocks.Count)];

        var colorStr = ((COLOR_TYPE)GM.collectedBlockForSpecialOffer).ToString().ToLower();
        var pieceType = string.Empty;
        // Sprite name is a type prefix plus the lowercased COLOR_TYPE name, for example "bomb_"
        // followed by that name; unknown piece types fall back to "v_".
        if (GM.specialOfferBlock as VerticalPiece != null) pieceType = "v_";
        else if (GM.specialOfferBlock as HorizontalPiece != null) pieceType = "h_";
        else if (GM.specialOfferBlock as XPiece != null) pieceType = "x_";
        else if (GM.specialOfferBlock as BombPiece != null) pieceType = "bomb_";
        else if (GM.specialOfferBlock as TwotwoPiece != null) pieceType = "twotwo_";
        else pieceType = "v_";

        pieceType += colorStr;

        var specialOffer = BMPool.GetItem<tk2dSprite>("SpecialOfferEffect");
        specialOffer.spriteName = pieceType;

        var start = GM.specialOfferManager.specialOfferImg.gameObject.transform.position;
        // Start and end are both shifted 10 along z, so the flight stays on one depth plane.
        start.z -= 10f;

        var prep = start;
        prep.y -= 1f;

        var end = bd.Position;
        end.z -= 10f;
         
        specialOffer.transform.position = start;
        EffectManager.ins.ShowSimplePopStarEffect(start);
        
        // Timeline: a linear 1-unit drop from 0 to 0.3s, a hold until 0.4s, then an InOutCirc
        // flight to the target cell ending at 0.8s.
        var seq = DOTween.Sequence();
        seq.OnComplete(() =>
        {
            BMPool.Abandon(specialOffer.gameObject);
            EffectManager.ins.ShowSpinstar(end);

            GM.currentCollectingBlockNumberForSpecialOffer = 0;
            // The counter is reset before the piece is replaced, and processing is cleared only
            // after both, so the next Next call sees the finished state.
            bd.ResetPiece( GM.specialOfferBlock, GM.collectedBlockForSpecialOffer );
            processing = false;

            SpecialOfferManager.SO.UpdateProgress();
        });

        var mover = specialOffer.gameObject.transform.DOMove(prep, 0.3f);
		mover.SetEase(Ease.Linear);
        seq.Insert( 0f, mover );

        mover = specialOffer.gameObject.transform.DOMove(end, 0.4f);
		mover.SetEase(Ease.InOutCirc);
        seq.Insert(0.4f, mover);

        seq.Play();

        return this;
    }

    #endregion
}
