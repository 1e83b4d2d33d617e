/*
 * Shows a pooled popup, either a word sprite or a three-piece lollipop. ShowWord picks the path
 * from WORD_TYPE. Word paths play a sound and run a HOTween sequence that bounces the sprite in,
 * fades and lifts it, then returns the object to BMPool. The bonus path runs a skippable coroutine
 * that pops the lollipop pieces in one by one. CoHideLollipop ends that display and abandons the
 * object. Reset undoes the moves and fades before reuse.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class WordEffect : BMRecycler
{
    //common orders
    public tk2dSprite image;

    //bonus time orders
    public GameObject lollipop;
    /// <summary>
    /// Indices 0 to 2 are used directly, so this array needs at least three entries.
    /// </summary>
    public GameObject[] lollipopObj;

    /// <summary>
    /// Indexed by casting WORD_TYPE to int, both for the sprite name and the "compose_" sound
    /// suffix, so enum order must line up with this array.
    /// </summary>
    private static readonly string[] WORDS = new string[8] { "good", "great", "fantastic", "perfect", "awesome", "crazy", "shuffling", "bonustime" };

    private WORD_TYPE wordType;
    /// <summary>
    /// Set true when the lollipop coroutine starts; the skip click clears it, and the coroutine
    /// checks it after every wait.
    /// </summary>
    private bool isAvailableSkip;

    /// <summary>
    /// Kept so OnDisable can kill a sequence that is still running.
    /// </summary>
    private Sequence seq;

    public override void Reset()
    {
        base.Reset();

        // ShowEffect moves this transform to y 4.5 and fades the sprite to alpha 0, so both are
        // restored here for the next use.
        transform.localPosition = Vector3.zero;
        image.color = Color.white;
        isAvailableSkip = false;
    }

    void OnDisable()
    {
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }
    }

    public void ShowWord(WORD_TYPE _wordType)
    {
        lollipop.SetActive(false);
        image.gameObject.SetActive(false);
        wordType = _wordType;

        // Shuffle shares the word animation but plays its own sound; bonus skips ShowEffect, so
        // nothing here abandons the object on that path.
        if (wordType == WORD_TYPE.SHUFFLE)
        {
            BMSoundHelper.Play("change_block", false);
            ShowEffect();
        }
        else if (wordType == WORD_TYPE.BONUS)
        {
            StartCoroutine("CoShowEffectLollipop");
        }
        else
        {
            BMSoundHelper.Play("compose_" + WORDS[(int)wordType]);
            ShowEffect();
        }
    }

    void ShowEffect()
    {
        image.gameObject.SetActive(true);
        // Timeline: scale 0.1 to 1.1 with a bounce over 0.8 s, a hold until 1.3 s, then a 0.1 s
        // fade and lift. The sequence completes at 1.4 s, and OnComplete returns the object to the
        // pool.
        image.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        image.spriteName = WORDS[(int)wordType];

        SequenceParms seqParms = new SequenceParms();
        seqParms.OnComplete(() => BMPool.Abandon(gameObject));
        seq = new Sequence(seqParms);

        TweenParms parm = new TweenParms()
            .Prop("localScale", Vector3.one * 1.1f)
            .Ease(EaseType.EaseOutBounce);
        seq.Insert(0f, HOTween.To(image.transform, 0.8f, parm));

        parm = new TweenParms()
            .Prop("color", new Color(1f, 1f, 1f, 0f));
        seq.Insert(1.3f, HOTween.To(image, 0.1f, parm));

        parm = new TweenParms()
            .Prop("localPosition", new Vector3(0f, 4.5f, 0f));
        seq.Insert(1.3f, HOTween.To(transform, 0.1f, parm));

        seq.Play();
    }

    public IEnumerator CoShowEffectLollipop()
    {
        image.gameObject.SetActive(false);
        BMSoundHelper.Play("bonus_time");
        isAvailableSkip = true;

        // Pieces can be left tilted by CoHideLollipop, so rotations are reset before they are
        // shown again.
        lollipopObj[0].transform.rotation = Quaternion.identity;
        lollipopObj[1].transform.rotation = Quaternion.identity;
        lollipopObj[2].transform.rotation = Quaternion.identity;
        lollipop.transform.localScale = Vector3.one;
        lollipop.transform.localPosition = new Vector3(-0.25f, 0f, -1f);
        lollipop.SetActive(true);

        for (int i = 0; i < lollipopObj.Length; i++)
        {
            lollipopObj[i].SetActive(false);
            lollipopObj[i].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }

        // Each piece pops 1.3, 1.0, 1.1, 1.0 over 0.15 + 0.13 + 0.1 + 0.08 = 0.46 s. The three
        // pieces take 1.38 s, and with the final 0.3 s pause the whole run takes 1.68 s.
        lollipopObj[0].SetActive(true);
        HOTween.To(lollipopObj[0].transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 1.3f));
        yield return new WaitForSeconds(0.15f);

        // After a skip the coroutine stops at its next check, so later pieces stay hidden at scale
        // 0.1; a tween already started still runs to its end.
        if (!isAvailableSkip)
            yield break;

        HOTween.To(lollipopObj[0].transform, 0.13f, new TweenParms().Prop("localScale", Vector3.one));
        yield return new WaitForSeconds(0.13f);

        if (!isAvailableSkip)
            yield break;

        HOTween.To(lollipopObj[0].transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 1.1f));
        yield return new WaitForSeconds(0.1f);

        if (!isAvailableSkip)
            yield break;

        HOTween.To(lollipopObj[0].transform, 0.08f, new TweenParms().Prop("localScale", Vector3.one));
        yield return new WaitForSeconds(0.08f);

        if (!isAvailableSkip)
            yield break;

        lollipopObj[1].SetActive(true);
        HOTween.To(lollipopObj[1].transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 1.3f));
        yield return new WaitForSeconds(0.15f);

        if (!isAvailableSkip)
            yield break;

        HOTween.To(lollipopObj[1].transform, 0.13f, new TweenParms().Prop("localScale", Vector3.one));
        yield return new WaitForSeconds(0.13f);

        if (!isAvailableSkip)
            yield break;

        HOTween.To(lollipopObj[1].transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 1.1f));
        yield return new WaitForSeconds(0.1f);

        if (!isAvailableSkip)
            yield break;

        HOTween.To(lollipopObj[1].transform, 0.08f, new TweenParms().Prop("localScale", Vector3.one));
        yield return new WaitForSeconds(0.08f);

        if (!isAvailableSkip)
            yield break;

        lollipopObj[2].SetActive(true);
        HOTween.To(lollipopObj[2].transform, 0.15f, new TweenParms().Prop("localScale", Vector3.one * 1.3f));
        yield return new WaitForSeconds(0.15f);

        if (!isAvailableSkip)
            yield break;

        HOTween.To(lollipopObj[2].transform, 0.13f, new TweenParms().Prop("localScale", Vector3.one));
        yield return new WaitForSeconds(0.13f);

        if (!isAvailableSkip)
            yield break;

        HOTween.To(lollipopObj[2].transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 1.1f));
        yield return new WaitForSeconds(0.1f);

        if (!isAvailableSkip)
            yield break;

        HOTween.To(lollipopObj[2].transform, 0.08f, new TweenParms().Prop("localScale", Vector3.one));
        yield return new WaitForSeconds(0.08f);

        if (!isAvailableSkip)
            yield break;

        yield return new WaitForSeconds(0.3f);

        if (!isAvailableSkip)
            yield break;
    }

    void OnClickSkipArea(tk2dUIItem item)
    {
        // Skipping only ends the pop-in; it does not hide or abandon the effect.
        isAvailableSkip = false;
    }

    public IEnumerator CoHideLollipop()
    {
        // Forces all three pieces visible, upright and at full scale, so the exit looks the same
        // whether or not the pop-in was skipped.
        for (int i = 0; i < 3; i++)
        {
            lollipopObj[i].transform.rotation = Quaternion.identity;
            lollipopObj[i].transform.localScale = Vector3.one;
            lollipopObj[i].SetActive(true);
        }

        yield return new WaitForSeconds(0.2f);
        // Squash, then stretch while the outer pieces tilt apart, then drop to y -10. The steps
        // start at 0.2, 0.3 and 0.35 s, and the object is abandoned at 0.4 s, when the drop tween
        // ends.
        HOTween.To(lollipop.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.28f, 0.75f, 1f)));
        yield return new WaitForSeconds(0.1f);
        HOTween.To(lollipop.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(0.71f, 3f, 1f)));
        HOTween.To(lollipopObj[0].transform, 0.08f, new TweenParms().Prop("localRotation", new Holoville.HOTween.Plugins.PlugQuaternion(new Vector3(0f, 0f, -10f))));
        HOTween.To(lollipopObj[2].transform, 0.08f, new TweenParms().Prop("localRotation", new Holoville.HOTween.Plugins.PlugQuaternion(new Vector3(0f, 0f, 10f))));
        yield return new WaitForSeconds(0.05f);
        HOTween.To(lollipop.transform, 0.05f, new TweenParms().Prop("localPosition", new Vector3(-0.25f, -10f, -1f)));
        yield return new WaitForSeconds(0.05f);

        BMPool.Abandon(gameObject);
    }
}
