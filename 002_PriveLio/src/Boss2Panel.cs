/*
 * Rule set and actions for the second boss type, which pulls the whole board toward itself at the
 * start (after the appear animation), on entering angry mode and on each regular attack.
 * AnimationAttack builds one HOTween sequence in which every piece and every eligible panel flies
 * to the boss position in half a second. Pieces are removed and their boards flagged for a drop
 * check at once, while the panels are reset only when the sequence completes, after which the
 * callback runs. The boss cells themselves are solid, hold no piece and only take splash hits.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

public class Boss2Panel : BossPanel
{
    //----- Properties -----
    //---------------------------------------------------------------------
    // Method  : HasBackground()
    // Synopsis: 해당 Panel이 배경이미지를 가지고 있는지를 체크한다.
    // Return  : bool형 - 배경이미지를 가지고 있으면 true, 없으면 false를 리턴한다.
    //---------------------------------------------------------------------
    public override bool HasBackground()
    {
        return false;
    }

    public override BOSS_TYPE Type
    {
        get { return BOSS_TYPE.BOSS2; }
    }

    public override bool CanDemageBySplashHit()
    {
        return true;
    }

    public override bool CanDemageBySpecialPiece()
    {
        return true;
    }

    public override bool IsDestroyAfterDie()
    {
        return true;
    }

    public override bool CanStartAttack()
    {
        return true;
    }

    public override bool CanAngryAttack()
    {
        return true;
    }

    //----- Methods -----
    public override void OnStartAction(Action callback)
    {
        StartCoroutine(Boss.Current.CoAnimateAppearBoss(delegate ()
        {
            AnimationAttack(callback);
        }));
    }

    public override void OnAngryModeAction(Action callback)
    {
        AnimationAttack(callback);
    }

    public override void OnAttackAction(Action callback)
    {
        AnimationAttack(callback);
    }

    void AnimationAttack(Action callback)
    {
        // The completion delegate repeats the panel filter used when the tweens are built below,
        // so exactly the panels that flew to the boss get durability -1 and are invalidated; the
        // callback runs only after that reset.
        Sequence seq = new Sequence(new SequenceParms()
                                   .OnComplete(delegate ()
                                   {
                                       // Clear Board Piece Info

                                       foreach (Board bd in GM.Boards)
                                       {
                                           if (bd.Panel != null && bd.Panel.GO != null)
                                           {
                                               // Empty and creator panel types are matched by exact
                                               // type, so a subclass of them would still be reset,
                                               // while every BossPanel subtype is excluded through
                                               // the is check.
                                               if (!bd.PND.GetType().Equals(typeof(EmptyPanel))
                                                   && !bd.PND.GetType().Equals(typeof(CreatorPanel))
                                                   && !bd.PND.GetType().Equals(typeof(CreatorSpiralPanel))
                                                   && !bd.PND.GetType().Equals(typeof(CreatorPiecePanel))
                                                   && !(bd.PND is BossPanel)
                                                   && !bd.PND.GetType().Equals(typeof(InvisibleObstructionPanel)))
                                               {
                                                   bd.Panel.Durability = -1;
                                                   bd.Panel.Invalidate();
                                               }
                                           }
                                       }

                                       if (callback != null)
                                           callback();
                                   }));

        // The boss position is read once and the same TweenParms drives every tween, so all
        // objects head for one fixed point even if the boss moves during the flight.
        Vector3 tempPos = Boss.Current.transform.position;
        TweenParms parms = new TweenParms().Prop("position", tempPos)
                             .Ease(EaseType.EaseInQuad);

        foreach (Board bd in GM.Boards)
        {
            if (bd.Piece != null && bd.Piece.GO != null)
            {
                // All tweens are inserted at time 0, so the whole board moves at once and the
                // sequence lasts 0.5 seconds; Remove is given the same 0.5 as the flight.
                seq.Insert(0.0f, HOTween.To(bd.Piece.GO.transform, 0.5f, parms));
                bd.Piece.Remove(0.5f);
                // The board is flagged for a drop check because its piece is being removed.
                bd.IsNeedDropCheck = true;
            }

            if (bd.Panel != null && bd.Panel.GO != null
                && !bd.PND.GetType().Equals(typeof(EmptyPanel))
                && !bd.PND.GetType().Equals(typeof(CreatorPanel))
                && !bd.PND.GetType().Equals(typeof(CreatorSpiralPanel))
                && !bd.PND.GetType().Equals(typeof(CreatorPiecePanel))
                && !(bd.PND is BossPanel)
                && !bd.PND.GetType().Equals(typeof(InvisibleObstructionPanel)))
            {
                seq.Insert(0.0f, HOTween.To(bd.Panel.GO.transform, 0.5f, parms));
            }
        }

        seq.Play();
    }

    public override bool IsSolid(BoardPanel bp)
    {
        return true;
    }

    // 떨어지는 특성이 존재하는 판.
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
        return true;
    }

    public override bool IsDestroyablePiece(BoardPanel bp)
    {
        return false;
    }
}
