/*
 * Implements a special piece that, when set off, sends a flying effect to a random point nearby,
 * holds it there briefly, then moves it onto a chosen board and clears that board. If the piece
 * was swapped with a line, X or bomb piece, the landing also clears a row, a column, the diagonals
 * or a rhombus around that board. PerformCombinationPower stores the partner type in comboType.
 * DestoryTwoTwo takes comboType at launch for its own flight, and PerformPower then resets it to
 * NONE. Targets come
 * from two static lists shared by every instance, one built from unfinished missions and one from
 * plain pieces; GetDestroyTarget takes targets from them and rebuilds both when they run empty.
 * GameManager.howManyFlyingTwotwo goes up at each launch and down at each landing, so it counts
 * the flights in the air.
 */
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;

public class TwotwoPiece : PieceDefinition
{
    /// <summary>
    /// Written by PerformCombinationPower, taken by DestoryTwoTwo at launch, then set back to NONE
    /// by PerformPower once its flights are launched.
    /// </summary>
    public Combination_type comboType;
    /// <summary>
    /// PerformPower reads this from the owner's definition; nothing in this class ever sets
    /// DOUBLE_BURST.
    /// </summary>
    public Twotwo_type twotwoType;
    /// <summary>
    /// The lowercased name picks the flying effect variant in DestoryTwoTwo, for example H_ becomes
    /// "h_" and NONE becomes "none".
    /// </summary>
    public enum Combination_type
    {
        NONE,
        H_,
        V_,
        X_,
        BOMB_,
        TWOTWO_,
    }

    public enum Twotwo_type
    {
        NORMAL,
        DOUBLE_BURST

    }
    /// <summary>
    /// Resets both fields, so a new piece starts with a plain single flight. The idle animation is
    /// chosen by the lowercased COLOR_TYPE name of the piece's color index.
    /// </summary>
    protected override void OnPieceCreate(GamePiece gp)
    {

        // The creation sound plays only while the game state is PLAY.
        if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)  BMSoundHelper.Play("4m");
        comboType = Combination_type.NONE;
        twotwoType = Twotwo_type.NORMAL;
        gp.GO.GetComponent<Block>().StartTwotwoIdleAnimation(((COLOR_TYPE)gp.ColorIndex).ToString().ToLower());

        // BoxCollider.size is a Vector3 value, so the copy is edited and written back. Only its
        // depth changes, to 0.2, and its x and y stay as they were.
        var blockCollider = gp.GO.GetComponent<BoxCollider>();
        var sizeOfBlockCollider = blockCollider.size;
        sizeOfBlockCollider.z = 0.2f;
        blockCollider.size = sizeOfBlockCollider;
    }
    /// <summary>
    /// Each call to DestoryTwoTwo chooses its own target, so DOUBLE_BURST sends two flights to two
    /// different candidates when enough are left.
    /// </summary>
    public override void PerformPower(GamePiece gp)
    {
        DestoryTwoTwo(gp);
        if ((gp.Owner.PD as TwotwoPiece).twotwoType == Twotwo_type.DOUBLE_BURST)
        {
            DestoryTwoTwo(gp);
        }
        comboType = Combination_type.NONE;
    }
    /// <summary>
    /// Builds a DOTween sequence in two legs: a drift to a random nearby point while the effect
    /// grows, a pause of stayTime, then a move onto the target while it shrinks back. The target is
    /// fixed at launch, and its hit is decided when the sequence completes.
    /// </summary>
    private void DestoryTwoTwo(GamePiece gp)
    {
        var comboType = this.comboType;
        GameManager.howManyFlyingTwotwo += 1;
        // Both legs get random durations from the min/max ranges on TwotwoSpeedController, so
        // flights launched together drift apart in timing.
        float time = UnityEngine.Random.Range(TwotwoSpeedController.Me.fromStart2NextPos_Min, TwotwoSpeedController.Me.fromStart2NextPos_Max);
        float time2 = UnityEngine.Random.Range(TwotwoSpeedController.Me.fromNextPosToTarget_Min, TwotwoSpeedController.Me.fromNextPosToTarget_Max);
        float totalTime = time + TwotwoSpeedController.Me.stayTime + time2;

        var effect = EffectManager.ins.GetTwoTwoEffect(gp.Position, gp.ColorIndex, comboType.ToString().ToLower());
        Sequence seqForShoot = DOTween.Sequence();

        var moveTo = effect.transform.position;
        // y uses Unity's integer overload, so the offset is -2, -1, 0 or 1 with the upper bound
        // excluded. x uses the float overload and can be any value from -2 to 2.
        moveTo.y += UnityEngine.Random.Range(-2, 2);
        moveTo.x += UnityEngine.Random.Range(-2f, 2f);
        // Same depth of -50 that the landing effects use below.
        moveTo.z = -50;
        var anim = effect.gameObject.transform.DOMove(moveTo, time);
        anim.SetEase(TwotwoSpeedController.Me.easeFromStart2NextPos);
        anim.SetSpeedBased();
        // Inserted at position 0 together with the scale tween below, so the drift and the growth
        // to double size run side by side.
        seqForShoot.Insert(0, anim);
        anim = effect.gameObject.transform.DOScale(Vector3.one * 2f, time);
        seqForShoot.Insert(0, anim);

        // The target is taken from the candidate lists at launch. Outside boss games it is removed
        // from them at once, so a second flight launched before this one lands gets a different
        // board.
        var _target = GetDestroyTarget();
        var nextPos = _target.Position;
        // Ends 5 units in front of the target along z, where the scale tween below returns the
        // effect to normal size.
        nextPos.z -= 5;
        anim = effect.gameObject.transform.DOMove(nextPos, time2);
        anim.SetSpeedBased();
        anim.SetEase(TwotwoSpeedController.Me.easeFromNextPos2Target);
        // The second leg starts at time + stayTime, so the effect hovers for stayTime seconds
        // between the legs. For example, time 0.4 and stayTime 0.2 start it at 0.6.
        seqForShoot.Insert(time + TwotwoSpeedController.Me.stayTime, anim);
        anim = effect.gameObject.transform.DOScale(Vector3.one, time2);
        seqForShoot.Insert(time + TwotwoSpeedController.Me.stayTime, anim);

        // Runs on landing. It decrements the flight counter and then either simply hits the target
        // or, for a combo, spreads hits from the target.
        seqForShoot.OnComplete(() =>
        {

            BMSoundHelper.Play("bomb");
            GameManager.howManyFlyingTwotwo -= 1;
            if (comboType == Combination_type.NONE)
            {
                // Plain flight: one hit on the target with no delay and an empty callback.
                _target.Hit(.0f, this, () => { });
            }
            else
            {
                // A new Board is built from the target's point and position, holding a piece of
                // this piece's color until the hits are started. Its PT and ColorIndex are passed
                // as the origin of every hit below, and its direction and rhombus queries give the
                // boards to hit.
                Board targetBoard = new Board(this.GM, _target.PT, _target.Position);
                targetBoard.ResetPiece(GM.GetPieceType<VerticalPiece>(), gp.ColorIndex);
                var effectPosition = _target.Position;
                effectPosition.z = -50;
                switch (comboType)
                {
                    case Combination_type.H_:
                        EffectManager.ins.ShowHorizontalLineEffect(effectPosition,
                                                                   targetBoard.ColorIndex);
                        // _target is put first in the left list, so it gets the first delay. Left
                        // list [target, L1, L2] is hit at 0.1, 0.15 and 0.2; right list [R1, R2]
                        // at 0.1 and 0.15.
                        var hFilteredBoards = new List<Board>() { _target };
                        hFilteredBoards.AddRange(targetBoard.GetBoardsInDirection(JMF_DIRECTION.LEFT));
                        var hFilteredBoards2 = targetBoard.GetBoardsInDirection(JMF_DIRECTION.RIGHT);
                        DestroyBySequencial4LineBreaker(hFilteredBoards, targetBoard);
                        DestroyBySequencial4LineBreaker(hFilteredBoards2, targetBoard);
                        BMSoundHelper.Play("line");
                        break;
                    case Combination_type.V_:
                        EffectManager.ins.ShowVerticalLineEffect(effectPosition,
                                                                   targetBoard.ColorIndex);
                        var vFilteredBoards = new List<Board>() { _target };
                        vFilteredBoards.AddRange(targetBoard.GetBoardsInDirection(JMF_DIRECTION.UP));
                        var vFilteredBoards2 = targetBoard.GetBoardsInDirection(JMF_DIRECTION.DOWN);
                        DestroyBySequencial4LineBreaker(vFilteredBoards, targetBoard);
                        DestroyBySequencial4LineBreaker(vFilteredBoards2, targetBoard);
                        BMSoundHelper.Play("line");
                        break;
                    case Combination_type.X_:
                        EffectManager.ins.ShowXLineEffect(effectPosition,
                                                                   targetBoard.ColorIndex, LINE_EFFECT_TYPE.NORMAL);
                        var xFilteredBoards = new List<Board>() { _target };
                        xFilteredBoards.AddRange(targetBoard.GetBoardsInDirection(JMF_DIRECTION.UPRIGHT));
                        var xFilteredBoards2 = targetBoard.GetBoardsInDirection(JMF_DIRECTION.UPLEFT);
                        var xFilteredBoards3 = targetBoard.GetBoardsInDirection(JMF_DIRECTION.DOWNLEFT);
                        var xFilteredBoards4 = targetBoard.GetBoardsInDirection(JMF_DIRECTION.DOWNRIGHT);
                        // All four diagonals use startDelay with a step of 0, so every board on
                        // them is hit at the same moment. An ignoreCount of 0 keeps the target,
                        // which is at index 0 of the first list.
                        DestroyBySequencial4XBreakerNBomb(xFilteredBoards, startDelay, 0, 0, targetBoard);
                        DestroyBySequencial4XBreakerNBomb(xFilteredBoards2, startDelay, 0, 0, targetBoard);
                        DestroyBySequencial4XBreakerNBomb(xFilteredBoards3, startDelay, 0, 0, targetBoard);
                        DestroyBySequencial4XBreakerNBomb(xFilteredBoards4, startDelay, 0, 0, targetBoard);
                        BMSoundHelper.Play("line");
                        break;
                    case Combination_type.BOMB_:
                        EffectManager.ins.CrushBomb(effectPosition);

                        var bFilteredBoards = new List<Board>() { _target };
                        bFilteredBoards.AddRange(targetBoard.GetRhombusBoardsFromDistance(2));
                        // An ignoreCount of 1 skips index 0, which is _target, so only the rhombus
                        // of distance 2 around it is hit by this call.
                        DestroyBySequencial4XBreakerNBomb(bFilteredBoards, startDelay, 0, 1, targetBoard);
                        BMSoundHelper.Play("bomb");
                        break;
                    // A Twotwo partner launches an extra flight straight from
                    // PerformCombinationPower and never sets this type, so this case has nothing
                    // to do.
                    case Combination_type.TWOTWO_:
                        break;
                    default:
                        break;
                }
                targetBoard.RemovePiece();
            }
            // The effect goes back to the pool after the hits are started.
            BMPool.Abandon(effect);
        });
        seqForShoot.Play();
        BMSoundHelper.Play("twotwo");
    }

    /// <summary>
    /// Hits boards in list order with a delay of 0.1 + 0.05 × index. Each hit carries bd's point
    /// and color as its origin.
    /// </summary>
    public void DestroyBySequencial4LineBreaker(List<Board> boards, Board bd)
    {
        for (int i = 0; i < boards.Count; i++)
        {
            boards[i].Hit(.1f + 0.05f * i, this, bd.PT, bd.ColorIndex);
        }
    }
    /// <summary>
    /// The delay is _startDelay + _sequenceDelay × i, and i counts the skipped entries too. With
    /// ignoreCount 1 and a step of 0.1, the first board hit, at i 1, waits _startDelay + 0.1.
    /// </summary>
    public void DestroyBySequencial4XBreakerNBomb(List<Board> boards, float _startDelay, float _sequenceDelay, int ignoreCount, Board bd)
    {
        for (int i = 0; i < boards.Count; i++)
        {
            if (i < ignoreCount)
            {
                continue;
            }
            // Clears doNotShowEffect on bomb definitions reached by the spread, the flag
            // PerformCombinationPower sets to true on a swapped bomb.
            if (boards[i].PD is BombPiece)
            {
                (boards[i].PD as BombPiece).doNotShowEffect = false;
            }
            boards[i].Hit(_startDelay + _sequenceDelay * i, this, bd.PT, bd.ColorIndex);
        }
    }

    /// <summary>
    /// Records the partner's type in comboType and sets the partner's doNotShowEffect so its own
    /// effect is hidden. It then hits both owners and returns startDelay as the combo's delay. A
    /// Twotwo partner instead launches one flight at once, before the two hits.
    /// </summary>
    public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
    {
        if (other.PD is HorizontalPiece)
        {
            comboType = Combination_type.H_;
            (other.PD as HorizontalPiece).doNotShowEffect = true;
        }
        else if (other.PD is VerticalPiece)
        {
            comboType = Combination_type.V_;
            (other.PD as VerticalPiece).doNotShowEffect = true;
        }
        else if (other.PD is XPiece)
        {
            comboType = Combination_type.X_;
            (other.PD as XPiece).doNotShowEffect = true;
        }
        else if (other.PD is BombPiece)
        {
            comboType = Combination_type.BOMB_;
            (other.PD as BombPiece).doNotShowEffect = true;
        }
        else if (other.PD is TwotwoPiece)
        {
            DestoryTwoTwo(gp);
        }

        // comboType is already set before these hits, and the flight's landing callback reads it
        // when it lands.
        other.Owner.Hit();
        gp.Owner.Hit();
        return startDelay;
    }
    /// <summary>
    /// Only these five special types combine with this piece, so a swap with any other piece, such
    /// as a normal one, returns false.
    /// </summary>
    public override bool IsCombinable(GamePiece gp, GamePiece other)
    {

        if (other.PD is HorizontalPiece)
        {
            return true;
        }
        else if (other.PD is VerticalPiece)
        { 
            return true;
        }
        else if (other.PD is BombPiece)
        {
            return true;
        }
        else if (other.PD is XPiece)
        {
            return true;
        }
        else if (other.PD is TwotwoPiece)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Accepts only a pure 2x2 square. It then hits the board and puts this piece there in the
    /// board's old color. The score is createScore plus whatever the hit returns.
    /// </summary>
    public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score)
    {
        if (linkX.Count >= 3 || linkY.Count >= 3)
        {// 2x2 + 3
            score = 0;
            return false;
        }

        // For example, linkX of 2 and linkY of 2 is rejected even when a full square is present.
        if (linkX.Count >= 2 && linkY.Count >= 2)
        {// 2x2 + 2 + own
            score = 0;
            return false;
        }

        // Fewer than 4 square members means the 2x2 is incomplete, for example 3 boards in an L
        // shape.
        if (linkSquare.Count < 4)
        {
            score = 0;
            return false;
        }


        // bd is a ref parameter, which a lambda cannot capture. The board, its definition and its
        // color are copied to locals, so the callback uses the values from before the hit.
        var savedBoard = bd;
        var savedPD = bd.PD;
        var savedColor = bd.ColorIndex;
        score = createScore;
        score += bd.Hit(true, true, () =>
        {
            // If the matched board held a MysteryPiece, no TwotwoPiece is placed there.
            if (!(savedPD is MysteryPiece))
                savedBoard.ResetPiece(this, savedColor);
        });



        return true;
    }
    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        // The score is the same whether the piece is destroyed by a match or by other means,
        // because isByMatch is ignored.
        return destroyScore;
    }
    /// <summary>
    /// Static, so every TwotwoPiece and every flight draws from the same lists. They are replaced
    /// only by SetMissionCandidates and SetNotMissionBlockCandidates.
    /// </summary>
    public static List<Board> candidateBlocks = new List<Board>();
    public static List<Board> candidateNormalBlocks = new List<Board>();
    /// <summary>
    /// Picks a random mission candidate first, then a random plain piece. When both lists are empty
    /// it rebuilds them once and tries again. If they are still empty, the placeholder Board at a
    /// default Point and zero position is returned.
    /// </summary>
    private Board GetDestroyTarget()
    {
        var target = new Board(GM, new Point(), Vector3.zero);
        //미션 블록 찾기
        if (candidateBlocks.Count > 0)
        {
            target = candidateBlocks[UnityEngine.Random.Range(0, candidateBlocks.Count)];
            // In boss games mission targets stay in the list, so several flights can pick the same
            // boss board.
            if (!GM.CurrentLevel.isBossGame)
                candidateBlocks.Remove(target);
            return target;
        }
        else if (candidateNormalBlocks.Count > 0)
        {
            target = candidateNormalBlocks[UnityEngine.Random.Range(0, candidateNormalBlocks.Count)];
            candidateNormalBlocks.Remove(target);
            return target;
        }else
        {
            SetMissionCandidates();
            if (candidateBlocks.Count > 0)
            {
                target = candidateBlocks[UnityEngine.Random.Range(0, candidateBlocks.Count)];
                if (!GM.CurrentLevel.isBossGame)
                    candidateBlocks.Remove(target);
                return target;
            }
            else if (candidateNormalBlocks.Count > 0)
            {
                target = candidateNormalBlocks[UnityEngine.Random.Range(0, candidateNormalBlocks.Count)];
                candidateNormalBlocks.Remove(target);
                return target;
            }
        }

        return target;
    }
    /// <summary>
    /// For each uncleared mission, collects the boards holding the piece or panel type that mission
    /// counts. Sinker missions instead add a destroyable board beside the sinker's column path,
    /// described below. The else-if order decides which branch a mission takes, so isNormalBlock is
    /// checked only when no type above it matched.
    /// </summary>
    void SetMissionCandidates()
    {
        var boards = new List<Board>();
        var sinkerboards = new List<Board>();
        foreach (MissionInfo missionInfo in Mission.missionInfoList)
        {
            if (missionInfo.isCleared)
            {
                continue;
            }

            if (missionInfo.missionType == MISSION_TYPE.INCREASER_HOLDER)
            {
                boards.AddRange(GM.GetBoards<SpiralSnowPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.MULTI_BLOCKER)
            {
                boards.AddRange(GM.GetBoards<Jollyfish2Piece>());
                boards.AddRange(GM.GetBoards<JollyfishPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.DEFAULT_BLOCKER)
            {
                boards.AddRange(GM.GetBoards<SpiralSnowPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.CHANGER_TO_NORMALBLOCK)
            {
                boards.AddRange(GM.GetBoards<SugarCookiePiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BOSS)
            {
                boards.AddRange(GM.GetBoards<Boss4Piece>());

                boards.AddRange(GM.GetBoards<Boss1Panel>());
                boards.AddRange(GM.GetBoards<Boss2Panel>());
                boards.AddRange(GM.GetBoards<Boss3Panel>());
                boards.AddRange(GM.GetBoards<Boss4Panel>());
                boards.AddRange(GM.GetBoards<Boss5Panel>());
                boards.AddRange(GM.GetBoards<Boss6Panel>());
                boards.AddRange(GM.GetBoards<CavePanel>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BIG_BURST_BLOCKER)
            {
                boards.AddRange(GM.GetBoards<BurstCakePanelA>());
                boards.AddRange(GM.GetBoards<BurstCakePanelB>());
                boards.AddRange(GM.GetBoards<BurstCakePanelC>());
                boards.AddRange(GM.GetBoards<BurstCakePanelD>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.CAGE)
            {
                boards.AddRange(GM.GetBoards<CagePanel>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BIG_BLOCKER)
            {
                boards.AddRange(GM.GetBoards<CakePanelA>());
                boards.AddRange(GM.GetBoards<CakePanelB>());
                boards.AddRange(GM.GetBoards<CakePanelC>());
                boards.AddRange(GM.GetBoards<CakePanelD>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.INCREASER)
            {
                boards.AddRange(GM.GetBoards<CaramelPanel>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.CHAMELEON)
            {
                boards.AddRange(GM.GetBoards<ChameleonPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.MOVING_MOLE)
            {
                boards.AddRange(GM.GetBoards<CocoaMarshmallowPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.HIDDEN_BLOCK)
            {
                boards.AddRange(GetGoldBoard());
            }
            else if (missionInfo.missionType == MISSION_TYPE.UNDER_LAYER)
            {
                boards.AddRange(GetShadeBoard());
            }
            else if (missionInfo.missionType == MISSION_TYPE.COLOR_BLOCKER)
            {
                boards.AddRange(GM.GetBoards<ColorIcingPanel>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.SINKER4)
            {
                sinkerboards.AddRange(GM.GetBoards<Collect04Piece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.SINKER5)
            {
                sinkerboards.AddRange(GM.GetBoards<Collect05Piece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.SINKER3)
            {
                sinkerboards.AddRange(GM.GetBoards<CollectPenguinPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.SINKER1)
            {
                sinkerboards.AddRange(GM.GetBoards<IcePopPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.SINKER2)
            {
                sinkerboards.AddRange(GM.GetBoards<IcecreamConePiece>());
            }
            else if (missionInfo.isNormalBlock)
            {
                boards.AddRange(GetNormalBoard(missionInfo.normalBlockIndex));
            }
            else if (missionInfo.missionType == MISSION_TYPE.RANDOM_CHANGER)
            {
                boards.AddRange(GM.GetBoards<MysteryPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.CLIMBER)
            {
                boards.AddRange(GM.GetBoards<PenguinPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.PUZZLE)
            {
                boards.AddRange(GetPuzzleBoard());
            }
            else if (missionInfo.missionType == MISSION_TYPE.FIXED_MULTI_BLOCKER)
            {
                boards.AddRange(GM.GetBoards<SnowPanel>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BOOSTER_BOMB)
            {
                boards.AddRange(GM.GetBoards<BombPiece>());
            }

            else if (missionInfo.missionType == MISSION_TYPE.BOOSTER_LINE)
            {
                boards.AddRange(GM.GetBoards<VerticalPiece>());
                boards.AddRange(GM.GetBoards<HorizontalPiece>());
            }

            else if (missionInfo.missionType == MISSION_TYPE.BOOSTER_RAINBOW)
            {
                boards.AddRange(GM.GetBoards<SpecialFive>());

            }

            else if (missionInfo.missionType == MISSION_TYPE.BOOSTER_X)
            {
                boards.AddRange(GM.GetBoards<XPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.TIMEBOMB)
            {
                boards.AddRange(GM.GetBoards<TimeBombPiece>());
            }
        }

        // For each sinker, i runs from the sinker's row down to 1, and the Bottom neighbour of the
        // board at (x, i) is checked. The first neighbour holding a destroyable piece or
        // destroyable panel is added. For a sinker at Y 3, the Bottom of rows 3, 2 and 1 is
        // checked in that order.
        if (sinkerboards.Count > 0)
        {
            foreach (var board in sinkerboards)
            {
                var item = board;
                for (int i = board.PT.Y; i > -1; i--)
                {
                    if (i == 0)
                        break;
                    item = GM[board.PT.X, i];
                    var bottomBoard = item.Bottom;
                    if (bottomBoard != null)
                    {
                        if (bottomBoard.IsFilled&&bottomBoard.Piece.IsDestroyable())
                        {
                            boards.Add(bottomBoard);
                            break;
                        }
                        else if (bottomBoard.Panel != null && bottomBoard.Panel.IsDestroyable())
                        {
                            boards.Add(bottomBoard);
                            break;
                        }
            

                    }
                }
            }
        }
        
        // The HashSet removes duplicates, such as SpiralSnowPiece boards added twice when
        // INCREASER_HOLDER and DEFAULT_BLOCKER missions are both open. Plain candidates are built
        // only after this, so they can exclude mission boards.
        candidateBlocks = new List<Board>(new HashSet<Board>(boards));
        SetNotMissionBlockCandidates();
    }

    /// <summary>
    /// Every NormalPiece board not already a mission candidate becomes a plain candidate.
    /// Normal-block missions can therefore leave this list short.
    /// </summary>
    void SetNotMissionBlockCandidates()
    {
        var boards = JMFUtils.GM.GetBoards<NormalPiece>();
        var normalBlocks = new List<Board>(boards);
        foreach (Board normalBlock in boards)
        {
            if (candidateBlocks.Contains(normalBlock))
            {
                normalBlocks.Remove(normalBlock);
            }
        }
        candidateNormalBlocks = new List<Board>(new HashSet<Board>(normalBlocks));
    }

    /// <summary>
    /// Finds boards with puzzleInfo and expands each into every board of its puzzle. Duplicates are
    /// dropped, and only shaded boards are kept.
    /// </summary>
    List<Board> GetPuzzleBoard()
    {
        var puzzleInfoBoards = new List<Board>();
        foreach (var board in JMFUtils.GM.Boards)
        {
            if (board.puzzleInfo != null)
                puzzleInfoBoards.Add(board);
        }
        var puzzleBoards = new List<Board>();
        for (int i = 0; i < puzzleInfoBoards.Count; i++)
        {
            puzzleBoards.AddRange(JMFUtils.GM.GetBoardsBelongedToPuzzle(puzzleInfoBoards[i]));
        }
        var puzzleBoardsHashSet = new HashSet<Board>(puzzleBoards);
        foreach (var board in puzzleBoards)
        {
            if (board.IsShaded() == false)
                puzzleBoardsHashSet.Remove(board);
        }
        return new List<Board>(puzzleBoardsHashSet);
    }

    /// <summary>
    /// Every shaded board on the grid, whatever piece it holds.
    /// </summary>
    List<Board> GetShadeBoard()
    {
        var boards = new List<Board>();
        foreach (Board board in GM.Boards)
        {
            if (board.IsShaded())
            {
                boards.Add(board);
            }
        }
        return boards;
    }

    /// <summary>
    /// Every board on the grid for which IsGold is true.
    /// </summary>
    List<Board> GetGoldBoard()
    {
        var boards = new List<Board>();
        foreach (Board board in GM.Boards)
        {
            if (board.IsGold())
            {
                boards.Add(board);
            }
        }
        return boards;
    }

    /// <summary>
    /// NormalPiece boards whose color index equals the mission's normal block index.
    /// </summary>
    List<Board> GetNormalBoard(int _colorIndex)
    {
        var boards = new List<Board>();
        var normalBoards = GM.GetBoards<NormalPiece>();
        foreach (Board board in normalBoards)
        {
            if (board.ColorIndex == _colorIndex)
            {
                boards.Add(board);
            }
        }
        return boards;
    }

    /// <summary>
    /// Shows nothing here and only reports effectTime as the duration of the destroy effect.
    /// </summary>
    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition _pd)
    {
        return effectTime;
    }
}
