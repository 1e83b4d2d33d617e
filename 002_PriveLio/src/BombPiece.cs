/*
 * Defines the bomb piece. A match that has at least two boards in both the X and the Y link turns
 * the matched cell into a bomb. When the bomb fires, it hits every board in a radius-2 rhombus
 * around its cell. Swapping it with a horizontal or vertical piece, another bomb or a TwotwoPiece
 * starts a combined power instead. Every blast goes through DestroyBySequencial, which schedules
 * timed hits and stops at the first BoosterEffectAbsorberPiece. PerformCombinationPower and
 * PerformPower share the doNotShowEffect flag, so the TwotwoPiece combo can suppress the bomb's
 * own blast once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PriveLio.Diagnostics;
using SeltaVex;

public class BombPiece : PieceDefinition
{
    /// <summary>
    /// Set to true only by the TwotwoPiece branch of PerformCombinationPower. PerformPower skips
    /// its blast while the flag is true and clears it on every call, and OnPieceCreate also clears
    /// it.
    /// </summary>
    public bool doNotShowEffect = false;

    protected override void OnPieceCreate(GamePiece gp)
    {
        // The creation sound plays only in the PLAY state, so bombs that appear in any other game
        // state are silent.
        if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
            BMSoundHelper.Play("tm");
        doNotShowEffect = false;
    }

    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        int score = destroyScore;

        // A shaded count of 0 or more earns one decrement plus backlayersScore on top of
        // destroyScore. For example, a count of 0 becomes -1, so later destructions on that cell
        // add no bonus.
        if (gp.Owner.ShadedDurability >= 0)
        {
            gp.Owner.ShadedDurability--;
            score += GM.backlayersScore;
        }
        
        return score;
    }

    public override List<Board> GetMatchedBoards(List<Board> linkX, List<Board> linkY)
    {
        List<Board> boards = new List<Board>();
        
        // Both links need two or more boards. With linkX at 2 and linkY at 1 the result is an
        // empty list, and Match rejects the same case.
        if (linkX.Count >= 2 && linkY.Count >= 2)
        {
            boards.AddRange(linkX);
            boards.AddRange(linkY);
        }

        return boards;
    }

    public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score)
    {
        if (linkX.Count < 2 || linkY.Count < 2)
        {
            score = 0;
            return false;
        }

        // The mystery swap runs before bd.PD and ColorIndex are read, so the captured values
        // reflect the swapped piece.
        SwapMysteryPiece(ref bd, linkX, linkY);

        Board boardHelper = bd;

        // The definition and colour are captured before Hit because the callback runs after the
        // hit. If the captured definition was a MysteryPiece, the cell is not reset to a bomb. The
        // returned score is createScore plus whatever Hit reports.
        PieceDefinition pdHelper = bd.PD;
        int colorIndex = bd.ColorIndex;

        score = createScore;
        score += bd.Hit(true, true, ()=> 
        {
            if (pdHelper as MysteryPiece == null)
                boardHelper.ResetPiece(this, colorIndex);            
        });

        return true;
    }

    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
    {
        // Only the effect duration is returned and nothing is drawn here; the visible blast comes
        // from PerformBombPower.
        return effectTime;
    }

    public override void PerformPower(GamePiece gp)
    {
        if (!doNotShowEffect)
        {
            // The single bomb uses radius 2 and shows its crush effect, while the bomb-bomb combo
            // uses radius 3.
            PerformBombPower(gp.Owner, 2, true);

            // Mission
            MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.BOMB);
            // The lifetime bomb counter is incremented and saved only when the state is not BONUS.
            if (GM.State != JMF_GAMESTATE.BONUS) { DataContainer.Data.gameData.record.BombLollipopCount ++;      DataContainer.Data.gameData.SaveContext();  }
        }
        doNotShowEffect = false;
    }

    public override bool IsCombinable(GamePiece gp, GamePiece other)
    {
        if (other.PD as HorizontalPiece != null)
            return true;

        if (other.PD as VerticalPiece != null)
            return true;

        if (other.PD as BombPiece != null)
            return true;
        
        if (other.PD as TwotwoPiece != null)
        {
            return true;
        }

        return false;
    }

    public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
    {
        // Line plus bomb and bomb plus bomb run as coroutines and credit the mission collector for
        // both pieces and the combo type. Every branch returns the same startDelay, including when
        // other matches no branch.
        if (other.PD as HorizontalPiece != null || other.PD as VerticalPiece != null)
        {
            StartCoroutine(CoPerformLineBombPower(from, to, gp, other));

            // Mission           
            MissionCollectManager.ins.CollectBoosterBlock(from, gp.PD, SJ_COMBINE_TYPE.BOMB);
            MissionCollectManager.ins.CollectBoosterBlock(to, other.PD, SJ_COMBINE_TYPE.LINE);
            MissionCollectManager.ins.CollectBoosterBlock(to, gp.PD, SJ_COMBINE_TYPE.LINE_BOMB);
            if (GM.State != JMF_GAMESTATE.BONUS) { DataContainer.Data.gameData.record.BombLollipopCount ++;      DataContainer.Data.gameData.SaveContext();  }
        }
        else if (other.PD as BombPiece != null)
        {
            StartCoroutine(CoPerformBombBombPower(from, to, gp, other));

            // Mission
            MissionCollectManager.ins.CollectBoosterBlock(from, gp.PD, SJ_COMBINE_TYPE.BOMB);
            MissionCollectManager.ins.CollectBoosterBlock(to, other.PD, SJ_COMBINE_TYPE.BOMB);
            MissionCollectManager.ins.CollectBoosterBlock(to, gp.PD, SJ_COMBINE_TYPE.BOMBS);
            if (GM.State != JMF_GAMESTATE.BONUS) { DataContainer.Data.gameData.record.BombLollipopCount += 2;      DataContainer.Data.gameData.SaveContext();  }
        }
        else if(other.PD as TwotwoPiece != null)
        {
            // The flag is raised before gp.Owner.Hit(), so a PerformPower call that follows skips
            // the radius-2 blast. comboType is set before other.Owner.Hit(), so the TwotwoPiece
            // fires with the bomb combo.
            doNotShowEffect = true;
            gp.Owner.Hit();
            (other.PD as TwotwoPiece).comboType = TwotwoPiece.Combination_type.BOMB_;
            other.Owner.Hit();
        }
        
        return startDelay;
    }

    IEnumerator CoPerformLineBombPower(Board from, Board to, GamePiece gp, GamePiece other)
    {
        // The score is the sum of both pieces' destroyScore. The back-layer bonus is added only
        // after waiting startDelay, and the total is credited at the target cell in the other
        // piece's colour.
        int score = gp.PD.destroyScore + other.PD.destroyScore;
        from.RemovePiece(startDelay);
        to.RemovePiece(startDelay);

        // The blast starts at once, but its hits are themselves scheduled at startDelay, so they
        // land together with the piece removal.
        PerformLineBombPower(to);
        yield return new UnityEngine.WaitForSeconds(startDelay);

        if (to.ShadedDurability >= 0)
        {
            to.ShadedDurability--;
            score += GM.backlayersScore;
        }

        GM.IncreaseScore(score, to.PT, other.ColorIndex);
    }

    IEnumerator CoPerformBombBombPower(Board from, Board to, GamePiece gp, GamePiece other)
    {
        int score = gp.PD.destroyScore + other.PD.destroyScore;
        from.RemovePiece(startDelay);
        to.RemovePiece(startDelay);

        // Two bombs widen the rhombus from radius 2 to 3.
        PerformBombPower(to, 3, true);
        yield return new UnityEngine.WaitForSeconds(startDelay);

        if (to.ShadedDurability >= 0)
        {
            to.ShadedDurability--;
            score += GM.backlayersScore;
        }

        GM.IncreaseScore(score, to.PT, other.ColorIndex);
    }

    void PerformBombPower(Board bd, int radius, bool showEffect)
    {
        if (showEffect)
            EffectManager.ins.CrushBomb(bd.Position);

        // All boards in the rhombus get the same hit time because the sequence delay is 0 and no
        // entry is skipped.
        List<Board> boards = bd.GetRhombusBoardsFromDistance(radius);
        DestroyBySequencial(boards, startDelay, 0, false, 0, bd);
        BMSoundHelper.Play("bomb");
    }

    void PerformHorizontalPower(Board bd)
    {
        List<Board> boardsL = bd.GetBoardsInDirection(JMF_DIRECTION.LEFT);
        List<Board> boardsR = bd.GetBoardsInDirection(JMF_DIRECTION.RIGHT);
        // ignoreCount 1 skips the first entry of each direction list. Each later entry is hit
        // sequenceDelay later than the one before. For example, with startDelay 0.1 and
        // sequenceDelay 0.05, index 3 is hit at 0.25.
        DestroyBySequencial(boardsL, startDelay, sequenceDelay, true, 1, bd);
        DestroyBySequencial(boardsR, startDelay, sequenceDelay, true, 1, bd);
    }

    void PerformVerticalPower(Board bd)
    {
        List<Board> boardsU = bd.GetBoardsInDirection(JMF_DIRECTION.UP);
        List<Board> boardsD = bd.GetBoardsInDirection(JMF_DIRECTION.DOWN);
        DestroyBySequencial(boardsU, startDelay, sequenceDelay, true, 1, bd);
        DestroyBySequencial(boardsD, startDelay, sequenceDelay, true, 1, bd);
    }

    void PerformLineBombPower(Board bd)
    {
        EffectManager.ins.ShowBombLineCombinationEffect(bd.Position, bd.ColorIndex);
        // Distance-1 neighbours are all hit at startDelay with no stagger, before the line sweeps
        // start.
        List<Board> firstCross = bd.GetBoardsFromDistance(1);
        DestroyBySequencial(firstCross, startDelay, 0, false, 0, bd);

        // The centre row and column are swept, then the rows through the top and bottom neighbours
        // and the columns through the left and right neighbours, giving up to three rows and three
        // columns. A neighbour that is null at the board edge drops its line.
        PerformHorizontalPower(bd);
        PerformVerticalPower(bd);

        if (bd.Top != null)
            PerformHorizontalPower(bd.Top);

        if (bd.Bottom != null)
            PerformHorizontalPower(bd.Bottom);

        if (bd.Left != null)
            PerformVerticalPower(bd.Left);

        if (bd.Right != null)
            PerformVerticalPower(bd.Right);

        BMSoundHelper.Play("bomb2");
    }

    /// <summary>
    /// Each board's hit time is _startDelay + _sequenceDelay * i, credited to bd's point and
    /// colour. Indices below ignoreCount are skipped without being hit. After an absorber piece is
    /// hit, the loop breaks, so boards further along the list are spared.
    /// </summary>
    public void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay, bool isLiner, int ignoreCount, Board bd)
    {
        for (int i = 0; i < boards.Count; i++)
        {
            if (i < ignoreCount) continue;
            boards[i].Hit(_startDelay + _sequenceDelay * i, this, bd.PT, bd.ColorIndex);

            if (boards[i].PD as BoosterEffectAbsorberPiece != null)
                break;
        }
    }
}
