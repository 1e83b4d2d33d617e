/*
 * Plays a boss's clip sequences by switching between child Animators, one per clip group; the
 * treasure chest boss uses its own index layout. Each request hides all animators, stops any
 * pending follow-up coroutine, shows the ones needed and starts their clip. A coroutine then polls
 * until the clip ends and either returns to idle or, for death, plays the closing clip and calls
 * Boss.Current.Destroy. Only one follow-up coroutine is kept, so a new request cancels the
 * previous chain.
 */
using PriveLio;
using PriveLio.Diagnostics;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossForm : BMRecycler
{
    #region private
    /// <summary>
    /// These lists hold the clip names each path accepts, and any other name fails the assert.
    /// </summary>
    List<string>                    animatorNames   = new List<string>() { "attack", "damage", "die", "finish", "idle", "blackout" };
    List<string>                    treasureBossAnimatorNames = new List<string>() { "attack", "damage", "die", "open", "idle" };

    /// <summary>
    /// Indexed by role. For normal bosses, 0 is attack, 1 damage, 2 die, 3 finish, 4 idle and 5
    /// blackout. For the treasure boss, 0 is attack, 1 and 2 damage, 3 and 4 die, 5 open, 6 idle
    /// and 7 chest, so it needs at least eight entries.
    /// </summary>
    public Animator[]               animators;
    /// <summary>
    /// Handle to the running follow-up, kept so that it can be stopped when another clip is
    /// requested.
    /// </summary>
    IEnumerator                     coroutine;
    public GameObject               dieEffect;
    #endregion


    public void ShowAnimation(BOSS_TYPE type, string clipName)
    {
        if (type == BOSS_TYPE.TREASURE)
        {
            ShowTreasureBossAnimation(clipName);
        }
        else
        {
            ShowBossAnimation(clipName);
        }
    }

    private void ShowTreasureBossAnimation(string clipName)
    {
        Debugger.Assert(treasureBossAnimatorNames.Contains(clipName), "Boss ShowTreasureBossAnimation clipName is null - " + clipName);

        for (int i = 0, max = animators.Length; i < max; i++)
        {
            animators[i].gameObject.SetActive(false);
        }

        if (coroutine != null)
            StopCoroutine(coroutine);

        if (clipName == "attack")
        {
            animators[0].gameObject.SetActive(true);
            animators[0].Play(clipName);
            coroutine = CoWaitTreasureBossAnimation(animators[0], "idle");
            StartCoroutine(coroutine);
        }
        else if (clipName == "damage")
        {
            // Damage plays the boss clip and the chest clip together, and the follow-up waits on
            // the boss animator only.
            animators[1].gameObject.SetActive(true);
            animators[1].Play(clipName);

            animators[2].gameObject.SetActive(true);
            animators[2].Play("chest_" + clipName);

            coroutine = CoWaitTreasureBossAnimation(animators[1], "idle");
            StartCoroutine(coroutine);
        }
        else if (clipName == "die")
        {
            animators[3].gameObject.SetActive(true);
            animators[3].Play(clipName);

            animators[4].gameObject.SetActive(true);
            animators[4].Play(clipName + "_chest");

            coroutine = CoWaitTreasureBossAnimation(animators[3], "open");
            StartCoroutine(coroutine);
        }
        else if (clipName == "idle")
        {
            // Idle pairs the boss body with the chest and starts no follow-up, so it runs until
            // the next request.
            animators[6].gameObject.SetActive(true);
            animators[6].Play(clipName);

            animators[7].gameObject.SetActive(true);
            animators[7].Play("chest");
        }
    }

    private void ShowBossAnimation(string clipName)
    {
        Debugger.Assert(animatorNames.Contains(clipName), "Boss ShowBossAnimation clipName is null - " + clipName);

        for (int i = 0, max = animators.Length; i < max; i++)
        {
            animators[i].gameObject.SetActive(false);
            // dieEffect is hidden here too, and only blackout and die turn it back on.
            dieEffect.gameObject.SetActive(false);
        }

        if (coroutine != null)
            StopCoroutine(coroutine);

        if (clipName == "attack")
        {
            animators[0].gameObject.SetActive(true);
            animators[0].Play(clipName);
            coroutine = CoWaitBossAnimation(animators[0], "idle");
            StartCoroutine(coroutine);
        }
        else if (clipName == "damage")
        {
            animators[1].gameObject.SetActive(true);
            animators[1].Play(clipName);
            coroutine = CoWaitBossAnimation(animators[1], "idle");
            StartCoroutine(coroutine);
        }
        else if (clipName == "blackout")
        {
            // Blackout has no follow-up and stays until another clip is requested.
            animators[5].gameObject.SetActive(true);
            dieEffect.gameObject.SetActive(true);
            animators[5].Play(clipName);
        }
        else if (clipName == "die")
        {
            animators[2].gameObject.SetActive(true);

            dieEffect.gameObject.SetActive(true);

            animators[2].Play(clipName);
            // Die chains to the finish clip and then to Destroy.
            coroutine = CoWaitBossAnimation(animators[2], "finish");
            StartCoroutine(coroutine);
        }
        else if (clipName == "idle")
        {
            animators[4].gameObject.SetActive(true);
            animators[4].Play(clipName);
        }
    }

    /// <summary>
    /// Polls once per frame. The do-while yields one frame before the first check, so the clip
    /// started by Play is the state being tested.
    /// </summary>
    IEnumerator CoWaitBossAnimation(Animator animator, string nextClipName)
    {
        do
        {
            yield return null;
        } while (AnimatorIsPlaying(animator));

        // Only the finished animator and dieEffect are hidden before the next clip is shown.
        animator.gameObject.SetActive(false);
        dieEffect.gameObject.SetActive(false);
        if (nextClipName == "idle")
        {
            animators[4].gameObject.SetActive(true);
            animators[4].Play("idle");
        }
        else if (nextClipName == "finish")
        {
            // The dust replays as the finish clip starts.
            Boss.Current.ShowDust();
            animators[3].gameObject.SetActive(true);
            animators[3].Play("finish");

            do
            {
                yield return null;
            } while (AnimatorIsPlaying(animators[3]));

            // Reached only after finish has played out, and it ends the boss.
            Boss.Current.Destroy();
        }
    }

    IEnumerator CoWaitTreasureBossAnimation(Animator animator, string nextClipName)
    {
        float time = 0f;
        do
        {
            time += Time.deltaTime;
            yield return null;
        } while (AnimatorIsPlaying(animator));

        // Every animator, including the chest ones, is hidden before the next pair is shown.
        for (int i = 0, max = animators.Length; i < max; i++)
        {
            animators[i].gameObject.SetActive(false);
        }

        if (nextClipName == "idle")
        {
            animators[6].gameObject.SetActive(true);
            animators[6].Play("idle");

            animators[7].gameObject.SetActive(true);
            animators[7].Play("chest");
        }
        else if (nextClipName == "open")
        {
            animators[5].gameObject.SetActive(true);
            animators[5].Play("open");

            do
            {
                yield return null;
            } while (AnimatorIsPlaying(animators[5]));

            // Destroy follows only once the open clip has finished.
            Boss.Current.Destroy();
        }
    }



    /// <summary>
    /// Counts the animator as playing until the layer-0 state's normalized time reaches 1, the end
    /// of one pass, whatever the clip's length in seconds.
    /// </summary>
    bool AnimatorIsPlaying(Animator animator)
    {
        return animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1;
    }
}
