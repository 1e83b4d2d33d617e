/*
 * Implements a cross-shaped special piece. It forms when a row run and a column run, each of 2 or
 * 3 boards, cross with cells on both sides of the crossing along one axis. When triggered it
 * clears the four diagonals from its cell. Swapped with a line, bomb or X piece, it runs a
 * coroutine from the target cell that fires the diagonals plus the full row and column. Paired
 * with a TwotwoPiece, it sets doNotShowEffect so its own power stays silent and the partner does
 * the clearing. Every clear goes through DestroyBySequencial, which stops after a
 * booster-absorbing piece.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 이중 3개짜리.
/// </summary>
public class XPiece : PieceDefinition
{
    /// <summary>
    /// Set by PerformCombinationPower for a TwotwoPiece partner just before it hits this piece,
    /// and cleared by the PerformPower that hit skips; while true, PerformPower and
    /// PerformLineXPower return without hitting or showing anything.
    /// </summary>
    public bool doNotShowEffect;

    /// <summary>
    /// Plays the creation sound and resets the combination flag, so a freshly created piece fires
    /// its own power again.
    /// </summary>
    protected override void OnPieceCreate( GamePiece gp )
    {     
        BMSoundHelper.Play( "4m", false, 1.0f );
        doNotShowEffect = false;
    }

    /// <summary>
    /// Returns the base destroy score; when the owner cell's ShadedDurability is 0 or more it also
    /// adds the back-layer score and lowers the durability by one, e.g. 0 becomes -1, so a later
    /// destroy on that cell adds nothing extra.
    /// </summary>
    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        int score = destroyScore;

        if (gp.Owner.ShadedDurability >= 0)
        {
            gp.Owner.ShadedDurability--;

            // add score
            score += GM.backlayersScore;
        }

        return score;
    }

    /// <summary>
    /// Returns both runs only when each holds 2 or 3 boards, e.g. counts 3 and 2 give 5 boards,
    /// while a run of 1 or 4 gives an empty list; it does not test where the runs cross.
    /// </summary>
    public override List<Board> GetMatchedBoards( List<Board> linkX, List<Board> linkY )
    {
        List<Board> matchedBoards = new List<Board>();

        if (2 <= linkX.Count && linkX.Count < 4 && 2 <= linkY.Count && linkY.Count < 4)
        {
            matchedBoards.AddRange(linkX);
            matchedBoards.AddRange(linkY);
        }

        return matchedBoards;
    }

    /// <summary>
    /// Uses the same 2 to 3 length window as GetMatchedBoards, then also requires a centred cross
    /// before it scores.
    /// </summary>
    public override bool Match( ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score )
    {
        if (linkX.Count < 2 || linkY.Count < 2 || linkX.Count >= 4 || linkY.Count >= 4)
        {
            score = 0;
            return false;
        }

        // The crossing cell comes from the row run's Y and the column run's X, which requires
        // every board in linkX to share one Y and every board in linkY to share one X.
        int y = linkX[0].Y;
        int x = linkY[0].X;

        bool hasLower = false;
        bool hasHigher = false;
        // E.g. a row at x = 3, 4, 5 crossing a column at x = 4 sets both flags, so the column is
        // never examined; x = 4, 5 sets only hasHigher and falls through to the column test.
        for (int i = 0, max = linkX.Count; i < max; ++i)
        {
            // 왼쪽
            if (linkX[i].X < x)
            {
                hasLower = true;
            }

            // 오른쪽
            if ( linkX[i].X > x)
            {
                hasHigher = true;
            }
        }

        if (!hasLower || !hasHigher)
        {
            // Both flags are reset so the column run is judged on its own, not mixed with the row
            // result.
            hasLower = false;
            hasHigher = false;
            for (int i = 0, max = linkY.Count; i < max; ++i)
            {
                // 위쪽
                if (linkY[i].Y <  y)
                {
                    hasLower = true;
                }

                // 아래쪽
                if ( linkY[i].Y  >  y)
                {
                    hasHigher = true;
                }
            }
        }

        if (!hasLower || !hasHigher)
        {
            score = 0;
            return false;
        }

        // bd is a ref parameter, which a lambda cannot capture, so the board and its colour are
        // copied to locals after SwapMysteryPiece. The callback can then rebuild this X piece on
        // that cell with the colour it had before the hit.
        SwapMysteryPiece(ref bd, linkX, linkY);

        var tempBoard = bd;
        int tempColorIndex = bd.ColorIndex;

        // 조건이 충족되어 터짐
        score = createScore;
        // The match is worth createScore plus whatever the hit on the crossing cell returns.
        score += bd.Hit(true, true, () => 
        {
            tempBoard.ResetPiece(this, tempColorIndex);
        });

        return true;
    }

    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
    {
        return effectTime;
    }

    /// <summary>
    /// Clears the four diagonals around the owner cell with the X effect and records the booster
    /// for missions, unless a TwotwoPiece combination has already claimed this piece.
    /// </summary>
    public override void PerformPower(GamePiece gp)
    {
        // 이미 콤비네이션으로 호출됨.
        if (doNotShowEffect)
        {
            doNotShowEffect = false;
            return;
  
        }

        // sound..
        BMSoundHelper.Play("line",false, 1.0f);

        PerformXPower(gp.Owner, true);

        MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.X);
    }

    public override bool IsCombinable( GamePiece gp, GamePiece other )
    {
        if (other.PD as HorizontalPiece) return true;
        if (other.PD as VerticalPiece) return true;
		if (other.PD as BombPiece) return true;
        if (other.PD as XPiece) return true;
        if (other.PD as TwotwoPiece)
        { 
            return true;
        }
        return false;
    }

    /// <summary>
    /// Line, bomb and X partners all start the same coroutine from the target cell. They differ
    /// only in the mission types recorded: X at the source, the partner's own type at the target,
    /// and the pair type at the target. For a TwotwoPiece, it hits both cells and marks the
    /// partner's combo type as X_. The return is startDelay in every branch.
    /// </summary>
    public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
    {
        if ( other.PD as HorizontalPiece || other.PD as VerticalPiece )
        {
            StartCoroutine( CoPerformLineXPower( from, to, gp, other ) );
            MissionCollectManager.ins.CollectBoosterBlock( from, gp.PD, SJ_COMBINE_TYPE.X );
            MissionCollectManager.ins.CollectBoosterBlock( to, other.PD, SJ_COMBINE_TYPE.LINE );
            MissionCollectManager.ins.CollectBoosterBlock( to, gp.PD, SJ_COMBINE_TYPE.LINE_X );
        }
        else if (other.PD as BombPiece)
        {
            StartCoroutine(CoPerformLineXPower(from, to, gp, other));
            MissionCollectManager.ins.CollectBoosterBlock( from, gp.PD, SJ_COMBINE_TYPE.X );
            MissionCollectManager.ins.CollectBoosterBlock( to, other.PD, SJ_COMBINE_TYPE.BOMB );
            MissionCollectManager.ins.CollectBoosterBlock( to, gp.PD, SJ_COMBINE_TYPE.BOMB_X );
        }
        else if (other.PD as XPiece)
        {
            StartCoroutine(CoPerformLineXPower(from, to, gp, other));
            MissionCollectManager.ins.CollectBoosterBlock( from, gp.PD, SJ_COMBINE_TYPE.X );
            MissionCollectManager.ins.CollectBoosterBlock( to, other.PD, SJ_COMBINE_TYPE.X );
            MissionCollectManager.ins.CollectBoosterBlock( to, gp.PD, SJ_COMBINE_TYPE.XX );
        }
        else if ((other.PD as TwotwoPiece))
        {            
            // 트윗(정적인 블럭)이 아닌 움직이는 x 블럭을 조합 시키기 위해 추가함.
            doNotShowEffect = true;
            gp.Owner.Hit();
            var c = other.PD as TwotwoPiece;
            c.comboType = TwotwoPiece.Combination_type.X_;
            other.Owner.Hit();
          
        }

        return startDelay;
    }

    /// <summary>
    /// Removes both swapped pieces with startDelay and fires the combined power at once. After
    /// startDelay it lowers the target's ShadedDurability and credits the score in the partner's
    /// colour. E.g. destroy scores of 50 and 50 with durability 0 give 100 plus backlayersScore.
    /// </summary>
    IEnumerator CoPerformLineXPower(Board from, Board to, GamePiece gp, GamePiece other)
    {
        int score = gp.PD.destroyScore + other.PD.destroyScore;

        from.RemovePiece(startDelay);
        to.RemovePiece(startDelay);

        PerformLineXPower(to);

        yield return new WaitForSeconds(startDelay);

        if (to.ShadedDurability >= 0)
        {
            to.ShadedDurability--;

            // add score
            score += GM.backlayersScore;
        }

        GM.IncreaseScore(score, to.PT, other.ColorIndex);
    }

    /// <summary>
    /// Hits each diagonal at startDelay with zero step delay, so every board in it goes at once
    /// rather than in a ripple.
    /// </summary>
    void PerformXPower(Board bd, bool showEffect)
    {
        if (showEffect)
        {
            EffectManager.ins.ShowXLineEffect(bd.Position, bd.ColorIndex, LINE_EFFECT_TYPE.NORMAL);
        }

        List<Board> rightTopBds = bd.GetBoardsInDirection(JMF_DIRECTION.UPRIGHT, -1);
        List<Board> leftTopBds = bd.GetBoardsInDirection(JMF_DIRECTION.UPLEFT, -1);
        List<Board> leftBottomBds = bd.GetBoardsInDirection(JMF_DIRECTION.DOWNLEFT, -1);
        List<Board> rightBottomBds = bd.GetBoardsInDirection(JMF_DIRECTION.DOWNRIGHT, -1);

        DestroyBySequencial( rightTopBds, startDelay, 0, false, 0, bd);
        DestroyBySequencial( leftTopBds, startDelay, 0, false, 0, bd);
        DestroyBySequencial( leftBottomBds, startDelay, 0, false, 0, bd);
        DestroyBySequencial( rightBottomBds, startDelay, 0, false, 0, bd);
    }

    void PerformHorizontalPower(Board bd)
    {
        List<Board> leftBds = bd.GetBoardsInDirection(JMF_DIRECTION.LEFT, -1);
        List<Board> rightBds = bd.GetBoardsInDirection(JMF_DIRECTION.RIGHT, -1);
        
        // Row and column boards are hit in a ripple: the i-th waits startDelay + sequenceDelay ×
        // i, e.g. 0.1 + 0.05 × 2 = 0.2 seconds for the third.
        DestroyBySequencial( leftBds, startDelay, sequenceDelay, true, 0, bd);
        DestroyBySequencial( rightBds, startDelay, sequenceDelay, true, 0, bd);
    }

    void PerformVerticalPower(Board bd)
    {
        List<Board> topBds = bd.GetBoardsInDirection(JMF_DIRECTION.UP, -1);
        List<Board> bottomBds = bd.GetBoardsInDirection(JMF_DIRECTION.DOWN, -1);

        DestroyBySequencial( topBds, startDelay, sequenceDelay, true, 0, bd);
        DestroyBySequencial( bottomBds, startDelay, sequenceDelay, true, 0, bd);
    }

    /// <summary>
    /// Shows the row, column and X effects once, then fires the diagonals without repeating the X
    /// effect, plus the full row and column.
    /// </summary>
    void PerformLineXPower(Board bd)
    {
        if (doNotShowEffect)
        {
            return;
        }
        EffectManager.ins.ShowHorizontalLineEffect(bd.Position, bd.ColorIndex, false);
        EffectManager.ins.ShowVerticalLineEffect(bd.Position, bd.ColorIndex, false);
        EffectManager.ins.ShowXLineEffect(bd.Position, bd.ColorIndex, LINE_EFFECT_TYPE.NORMAL);
    
        PerformXPower(bd, false);
        PerformHorizontalPower(bd);
        PerformVerticalPower(bd);

        BMSoundHelper.Play("line",false, 1.0f);
    }

    /// <summary>
    /// Hits boards in list order with the source board's position and colour, skipping the first
    /// ignoreCount. The delay still uses the unskipped index, so with ignoreCount 1 the first hit
    /// waits one sequenceDelay. A BoosterEffectAbsorberPiece is hit but ends the run, leaving the
    /// boards beyond it untouched.
    /// </summary>
    public void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay, bool isLiner, int ignoreCount, Board bd)
    {
        for (int i = 0; i < boards.Count; ++i)
        {
            if (i < ignoreCount)
                continue;
            bool willExit = boards[i].PD as BoosterEffectAbsorberPiece != null;
            boards[i].Hit(_startDelay + _sequenceDelay * i, this, bd.PT, bd.ColorIndex);

            if (willExit)
                break;
        }
    }
}
