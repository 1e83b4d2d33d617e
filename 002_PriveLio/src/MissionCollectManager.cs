/*
 * Turns each mission-goal collection into a flying icon followed by a JMFRelay event. Most Collect
 * methods check the level's mission flag, bump a counter on the GameManager, compute remaining =
 * target minus counter, and stop once that drops below zero. Otherwise they take a pooled
 * "GainedMissionItem2" sprite, hide its "Fonduechoco" child, place it on the board, and pass
 * {visual, key string} to the static MissionCollecting delegate with a callback that raises the
 * relay event. MissionCollecting is invoked without a null check, so it must be assigned before
 * any collect call. Sinkers get an extra HOTween hop first, and CollectClimber, CollectUnderLayer
 * and the AnimateGain helpers skip counting.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

using PriveLio.Diagnostics;


public class MissionCollectManager : MonoBehaviour
{
    /// <summary>
    /// Shared instance, assigned in Start and exposed through ins; the setter lets other code
    /// replace it.
    /// </summary>
    private static MissionCollectManager instance;
    /// <summary>
    /// Signature of the animation hook: T1 is the payload and T2 the callback handed to it.
    /// </summary>
    public delegate void AnimateMissionItem<T1, T2>(T1 _param, T2 _callback);
    /// <summary>
    /// The first payload element is the visual, a pooled GameObject or bd.puzzle in CollectPuzzle;
    /// the second is a key string.
    /// </summary>
    public static AnimateMissionItem<System.Object, Action> MissionCollecting;

    public static MissionCollectManager ins
    {
        get { return instance; }
        set { instance = value; }
    }
    private static System.Action asc;

    /// <summary>
    /// Unity calls Start before the first Update, so ins stays null until this object has started.
    /// </summary>
    private void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Reads JMFUtils.GM on every access rather than caching it.
    /// </summary>
    private GameManager GM
    {
        get { return JMFUtils.GM; }
    }

    /// <summary>
    /// _pd must be a BlockerPiece, because the as-cast yields null otherwise and reading Type then
    /// throws. The counter keeps climbing past the target. For example, with a target of 5, the
    /// fifth call gives remainCount 0 and still reports, while the sixth gives -1 and shows
    /// nothing. Unlike the other Collect methods, this one fires FireOnCollectBlocker at once and
    /// fires the ForDisplay variant only after the animation.
    /// </summary>
    public void CollectBlocker(GameObject go, PieceDefinition _pd,  Point _pt)
    {
        if(GM.CurrentLevel.isClearBlockerGame == false)
            return;

        // bd supplies both the start position and, through its current Piece, the icon sprite.
        Board bd = GM[_pt];
        BLOCKER_TYPE blockerType = (_pd as BlockerPiece).Type;

        int index = (int)blockerType;
        int remainCount = 0;

        // The BLOCKER_TYPE integer indexes both BlockerCounts and the level's blockers targets, so
        // the two arrays must share that ordering.
        GM.BlockerCounts[index]++;
        remainCount = GM.CurrentLevel.blockers[index] - GM.BlockerCounts[index];
        if (remainCount >= 0)
        {
            JMFRelay.FireOnCollectBlocker(blockerType, remainCount);
            AnimateGainBlocker(go, bd, _pd, blockerType, remainCount );
        }
    }

    private void AnimateGainBlocker(GameObject go, Board bd, PieceDefinition pd, BLOCKER_TYPE blockerType, int remainCount)
    {
        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
        // The sprite comes from bd.Piece, not pd, so the board must still hold a piece here; the
        // uppercase sprite name becomes the key.
        sr.spriteName = bd.Piece.GetImageName();
        sr.transform.position = bd.Position;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, sr.spriteName.ToUpper() };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.FireOnCollectBlockerForDisplay(blockerType, remainCount);
        });
    }

    /// <summary>
    /// Counts down instead of up, since PuzzleCount holds the number left. It is decremented even
    /// when that drives it negative: from 0 it becomes -1, and the method returns without sound or
    /// animation. No mission flag is checked here.
    /// </summary>
    public void CollectPuzzle(Board bd)
    {
        GM.PuzzleCount--;
        int remainCount = GM.PuzzleCount;
        if (remainCount < 0)
            return;

        // The payload's first element is bd.puzzle itself, not a pooled sprite.
        object[] param = { bd.puzzle, "PUZZLE" };
        BMSoundHelper.Play("find_marshmallow");

        MissionCollecting(param, delegate ()
        {
            JMFRelay.FireOnChangeRemainPuzzle(remainCount);
        });
    }

    /// <summary>
    /// Removes any TreasurePiece sitting on a goal cell and returns true if at least one was
    /// removed. Counting and animation happen only in collect-sinker levels, but removal happens in
    /// every level that has a goal array. Returns false when sinkerGoal is null.
    /// </summary>
    public bool CollectSinker()
    {
        if (GM.CurrentLevel.sinkerGoal == null)
            return false;

        var ret = false;
        // sinkerGoal is a flat list of x,y pairs, so its length must be even; for example
        // {3,8,5,8} visits (3,8) and then (5,8).
        for (int i = 0; i < GM.CurrentLevel.sinkerGoal.Length; i += 2)
        {
            Point pt = new Point(GM.CurrentLevel.sinkerGoal[i], GM.CurrentLevel.sinkerGoal[i + 1]);
            Board bd = GM[pt];
            if (bd.IsFilled == false)
                continue;

            if ((bd.PD is TreasurePiece) == false)
                continue;

            ret = true;
            if(GM.CurrentLevel.isCollectSinkerGame)
                IncreaseSinker(bd, (bd.PD as TreasurePiece).Type);

            // Removal comes last because bd.PD is still read for the type when IncreaseSinker is
            // called.
            bd.RemovePiece(false);
        }
        return ret;
    }


    /// <summary>
    /// Unlike the other counters, the animation runs even when remainCount is negative, and
    /// AnimateGainSinker then splashes and discards the icon instead of flying it. For example,
    /// with a target of 2, the third collection gives -1, so no FireOnCollectTreasure fires, but a
    /// splash still plays.
    /// </summary>
    public void IncreaseSinker(Board bd, SINKER_TYPE _type)
    {
        int remainCount = 0;
        int index = (int)_type;

        GM.TreasureCounts[index]++;
        remainCount = GM.CurrentLevel.sinkers[index] - GM.TreasureCounts[index];
        if (remainCount >= 0)
            JMFRelay.FireOnCollectTreasure(_type, remainCount);

        AnimateGainSinker(bd, _type, remainCount);
    }

    private void AnimateGainSinker(Board bd, SINKER_TYPE _sinkerType, int remainCount)
    {
        var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
        // The lowercase enum name is used as the sprite name, so a sprite must exist for each
        // SINKER_TYPE name.
        sr.spriteName = _sinkerType.ToString().ToLower();

        Vector3 p = bd.Position;
        // The icon sits 11 units lower on z than the board cell, and p keeps that offset as the
        // tween target.
        p.z -= 11f;
        sr.transform.position = p;
        JMFUtils.autoScale(sr.gameObject);

        // Captured after autoScale so that OnComplete can undo the shrink to 0.5 before handing
        // the icon on.
        Vector3 scale = sr.transform.localScale;
        // The target is three quarters of GM.Size opposite to GetDropDirection's vector; a
        // direction of (0,-1) with Size 1 moves the icon 0.75 up.
        p += GM.GetDropDirection(bd.dropDirection) * GM.Size * - 0.75f;
        object[] param = { sr.gameObject, _sinkerType.ToString() };
        // Runs after both tweens finish. It re-shows the Fonduechoco child and then either
        // restores the scale and passes the icon to MissionCollecting, or, past the target, plays
        // the choco splash at the icon and returns it to the pool.
        var seq = new Sequence(new SequenceParms().OnComplete(delegate ()
        {
            sr.transform.Find("Fonduechoco").gameObject.SetActive(true);
            if (remainCount >= 0)
            {
                sr.transform.localScale = scale;
                MissionCollecting(param, delegate ()
                {
                    JMFRelay.FireOnCollectTreasureForDisplay(_sinkerType, remainCount);
                });
            }
            else
            {
                EffectManager.ins.SplashChocoEffect(sr.transform.position);
                BMPool.Abandon(sr.gameObject);
            }
        }));

        TweenParms parms = new TweenParms()
            .Prop("position", p);
        // Both tweens are inserted at time 0, so the move and the shrink to (0.5, 0.5, 1) run
        // together over 0.3 seconds.
        seq.Insert(0f, HOTween.To(sr.transform, 0.3f, parms));
        parms = new TweenParms().Prop("localScale", new Vector3(0.5f, 0.5f, 1f));
        seq.Insert(0f, HOTween.To(sr.transform, 0.3f, parms));
        seq.Play();

    }



    /// <summary>
    /// colorIndex indexes both JewelMatchCounts and numToGet. Past the target the counter still
    /// increments, but no icon or event follows. FireOnCollectJewel fires only from the animation
    /// callback.
    /// </summary>
    public void CollectBlock(Board bd, PieceDefinition pd, int colorIndex)
    {
        if (GM.CurrentLevel.isClearNormalBlockGame == false)
            return;

        GM.JewelMatchCounts[colorIndex]++;
        int remainCount = GM.CurrentLevel.numToGet[ colorIndex ] - GM.JewelMatchCounts[ colorIndex ];
        if (remainCount < 0)
            return;

        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
        // The sprite is the board piece's image for this colorIndex, and its uppercase name is the
        // key.
        sr.spriteName = bd.Piece.GetImageName(colorIndex);
        sr.transform.position = bd.Position;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, sr.spriteName.ToUpper() };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.FireOnCollectJewel(colorIndex, remainCount);
        });
    }

    /// <summary>
    /// Same counting as CollectBlock, with the SJ_COMBINE_TYPE value indexing SpecialMatchCounts
    /// and specialPieces; the key is "BOOSTER_" plus the enum name.
    /// </summary>
    public void CollectBoosterBlock(Board bd, PieceDefinition pd, SJ_COMBINE_TYPE combineType)
    {
        if (GM.CurrentLevel.isCollectBoosterGame == false)
            return;

        int index = (int)combineType;

        GM.SpecialMatchCounts[index]++;
        int remainCount = GM.CurrentLevel.specialPieces[index] - GM.SpecialMatchCounts[index];
        if (remainCount < 0)
            return;

        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
        sr.spriteName = MissionHelper.GetBoosterSpriteName(combineType);
        sr.transform.position = bd.Position;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, "BOOSTER_" + combineType.ToString() };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.FireOnCollectSpecialJewel(combineType, remainCount);
        });
    }

    /// <summary>
    /// Takes a world position rather than a board. With a target of 4, the fourth call reports 0
    /// and the fifth returns early with twotwoCount at 5.
    /// </summary>
    public void CollectTwotwo(Vector3 pos)
    {
        if(GM.CurrentLevel.isTwoTwoGame == false)
            return;

        GM.twotwoCount++;
        var remainCount =  GM.CurrentLevel.twoTwoPieceCount - GM.twotwoCount;
        if (remainCount < 0)
            return;

        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
        sr.spriteName = "Twotwo";
        sr.transform.position = pos;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, "TWOTWO" };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.onChangeRemainTwotwo(remainCount);
        });
    }


    /// <summary>
    /// Same pattern as CollectTwotwo, counting fixedMultiBlockerCount against
    /// fixedMultiBlockerTargetCount.
    /// </summary>
    public void CollectFixedMultiBlocker(Vector3 pos)
    {
        if(GM.CurrentLevel.isClearFixedMultiBlocker == false)
            return;

        GM.fixedMultiBlockerCount++;
        var remainCount =  GM.CurrentLevel.fixedMultiBlockerTargetCount - GM.fixedMultiBlockerCount;
        if (remainCount < 0)
            return;

        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
        sr.spriteName = "obstacle_snow_01";
        sr.transform.position = pos;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, MISSION_TYPE.FIXED_MULTI_BLOCKER.ToString() };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.onChangeRemainSnow(remainCount);
        });
    }

    /// <summary>
    /// Counts ChameleonCount against chameleonTargetCount and shows a fixed goal icon once per
    /// collection up to the target.
    /// </summary>
    public void CollectChameleon(Board bd)
    {
        if (GM.CurrentLevel.isClearChameleonGame == false)
            return;

        GM.ChameleonCount++;
        int remainCount = GM.CurrentLevel.chameleonTargetCount - GM.ChameleonCount;
        if (remainCount < 0)
            return;

        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco" ).gameObject.SetActive(false);
        sr.spriteName = "icon_goal_ch";
        sr.transform.position = bd.Position;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, MISSION_TYPE.CHAMELEON.ToString() };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.FireOnChangeRemainChameleon(remainCount);
        });
    }

    /// <summary>
    /// Counts multiColorBlockerMatchCount against multiColorBlockerTargetCount; the icon varies
    /// with how many colours the level uses.
    /// </summary>
    public void CollectMultiColorBlocker(Board bd)
    {
        if (GM.CurrentLevel.isClearMultiColorBlocker == false)
            return;

        GM.multiColorBlockerMatchCount++;
        int remainCount = GM.CurrentLevel.multiColorBlockerTargetCount - GM.multiColorBlockerMatchCount;
        if (remainCount < 0)
            return;


        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco").gameObject.SetActive(false);

        PriveLio.Diagnostics.Debugger.Assert( GM.colorIndices.Count >= 5, "colorpie error - lv : "+GM.CurrentLevel.GlobalIndex );

        // The suffix is the number of colours in play, so 6 colours gives "icon_goal_colorpie6",
        // and a sprite must exist for each count used.
        sr.spriteName = "icon_goal_colorpie" + GM.colorIndices.Count.ToString();
        sr.transform.position = bd.Position;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, MISSION_TYPE.MULTI_COLOR_BLOCKER.ToString() };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.FireOnChangeRemainPie(remainCount);
        });
    }

    /// <summary>
    /// Counts collectHiddenBlockCount against hiddnePieceTargetCount, with the usual early return
    /// once past the target.
    /// </summary>
    public void CollectHiddenBlock(Board bd)
    {
        if (GM.CurrentLevel.isClearHiddenPiece == false)
            return;

        GM.collectHiddenBlockCount++;
        int remainCount = GM.CurrentLevel.hiddnePieceTargetCount - GM.collectHiddenBlockCount;
        if (remainCount < 0)
            return;

        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
        sr.spriteName = "hidden_block";
        sr.transform.position = bd.Position;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, MISSION_TYPE.HIDDEN_BLOCK.ToString() };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.FireOnChangeRemainGold(remainCount);
        });
    }

    /// <summary>
    /// Takes a world position and counts movingMoleCount against movingMoleTargetCount.
    /// </summary>
    public void CollectMovingMole(Vector3 pos)
    {
        if(GM.CurrentLevel.isMovingMoleGame == false)
            return;

        GM.movingMoleCount++;
        int remainCount = GM.CurrentLevel.movingMoleTargetCount - GM.movingMoleCount;
        if (remainCount < 0)
            return;

        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco" ).gameObject.SetActive(false);
        sr.spriteName = "movingmole_closemouth";
        sr.transform.position = pos;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, MISSION_TYPE.MOVING_MOLE.ToString() };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.onChangeRemainCocoaMarshmallow(remainCount);
        });
    }

    /// <summary>
    /// Animation only: no counter or flag is touched, and the optional callback runs from the
    /// animation callback. The type string picks the sprite, while the panel type picks the key, so
    /// the two are chosen independently.
    /// </summary>
    public void AnimateGainETC(BoardPanel bp, string type, Action callback = null)
    {
        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco" ).gameObject.SetActive(false);
        sr.spriteName = GetSpriteName(type);
        sr.transform.position = bp.Owner.Position;
        JMFUtils.autoScale(sr.gameObject);

        // The default key BIG_BLOCKER covers every panel type other than CAGE and the four
        // BIG_BURST_BLOCKER variants.
        MISSION_TYPE mt = MISSION_TYPE.BIG_BLOCKER;

        if( bp._myType == PANELTYPE.CAGE ) 
            mt = MISSION_TYPE.CAGE;
        else if(
            bp._myType == PANELTYPE.BIG_BURST_BLOCKER_A
            || bp._myType == PANELTYPE.BIG_BURST_BLOCKER_B
            || bp._myType == PANELTYPE.BIG_BURST_BLOCKER_C
            || bp._myType == PANELTYPE.BIG_BURST_BLOCKER_D
        )
            mt = MISSION_TYPE.BIG_BURST_BLOCKER;

        object[] param = { sr.gameObject, mt.ToString() };

        MissionCollecting(param, delegate ()
        {
            if(callback != null )
                callback();
        });
    }

    /// <summary>
    /// Any string not listed, including null, yields string.Empty.
    /// </summary>
    string GetSpriteName(string type)
    {
        string s = string.Empty;
        switch (type)
        {
            case "Snow": s = "obstacle_snow_01";
                break;
            case "Cage": s = "wire_cage";
                break;
            case "Cake": s = "icon_goal_icecreamcake";
                break;
            case "CocoaMarshmallow":
                s = "obj_cocoamellow_marsh3";
                break;
            case "BurstCake":
                s = "icon_goal_burstcake";
                break;
        }
        return s;
    }

    /// <summary>
    /// Always shows the gum icon and passes the caller's type string through unchanged as the key.
    /// </summary>
    public void AnimateGainColorBlocker(BoardPanel bp, string type, Action callback = null)
    {
        var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco" ).gameObject.SetActive(false);
        sr.spriteName = "icon_goal_gum";
        sr.transform.position = bp.Owner.Position;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, type };

        MissionCollecting(param, delegate ()
        {
            if(callback != null )
                callback();
        });
    }

    /// <summary>
    /// The caller supplies remainCount, so no counting or level check happens here; the icon starts
    /// at the piece owner's position.
    /// </summary>
    public void CollectClimber(GamePiece gp, int remainCount )
    {
        tk2dSprite sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco" ).gameObject.SetActive(false);
        sr.spriteName = "icon_goal_marsh";
        sr.transform.position = gp.Owner.Position;
        JMFUtils.autoScale(sr.gameObject);
        object[] param = { sr.gameObject, MISSION_TYPE.CLIMBER.ToString() };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.FireOnChangeRemainPenguinForDisplay(remainCount);
        });

    }

    /// <summary>
    /// Draws from the "Shaded" pool instead of GainedMissionItem2 and shows frame 0; the display
    /// event carries no count.
    /// </summary>
    public void CollectUnderLayer(Board bd)
    {
        var sr = BMPool.GetItem<Shaded>("Shaded");
        sr.SetSprite(0);

        sr.transform.position = bd.Position;
        JMFUtils.autoScale(sr.gameObject);

        object[] param = { sr.gameObject, MISSION_TYPE.UNDER_LAYER.ToString() };

        MissionCollecting(param, delegate ()
        {
            JMFRelay.FireOnChangeRemainShadeForDisplay();
        });

    }
}
