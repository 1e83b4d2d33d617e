/*
 * Plays a timed celebration animation and then closes itself. OnEnterPopup resets every animated
 * property through InitUI and starts the CoCompleteEffect coroutine by name. OnDidEnterPopup
 * schedules ClosePopup for 5.4 seconds later. Skip stops the coroutine by the same name, cancels
 * the scheduled close and closes at once. isAvailableSkip makes skip act only once per show.
 */
using UnityEngine;
using System.Collections;
using PriveLio;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class SoSweetPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
    public GameObject completeCha;
    public GameObject completeBg;
    public GameObject marshCenter;
    public tk2dSprite sosweet;
    public tk2dSlicedSprite background;
    public ParticleSystem particleMarsh;

    bool isAvailableSkip;

    void Awake ()
    {
        Director.InspectPublicField (this);
    }

    public void DoDataExchange ()
    {
    }

    public void OnEnterPopup (object param)
    {
        particleMarsh.Stop ();
        // The background starts at the same position the closing tween at the end returns it to.
        completeBg.transform.localPosition = new Vector3 (0f, -14f, 0f);
        BMSoundHelper.Play ("clear");
        InitUI ();
        StartCoroutine ("CoCompleteEffect");
        isAvailableSkip = true;
    }

    public void OnDidEnterPopup ()
    {
        Invoke ("ClosePopup", 5.4f);
    }

    void ClosePopup ()
    {
        Scene.ClosePopup ("SoSweetPopup");
    }

    public void OnLeavePopup ()
    {
    }

    /// <summary>
    /// Sets every property that the animation tweens back to its starting value, so each show
    /// begins the same way. The text stays fully transparent until the coroutine sets it white.
    /// </summary>
    void InitUI ()
    {
        background.color = new Color (0f, 0f, 0f, 0f);
        sosweet.color = new Color (1f, 1f, 1f, 0f);
        sosweet.transform.localPosition = new Vector3 (0.2f, -6.8f, -4f);
        sosweet.transform.localScale = new Vector3 (0.3f, 0.3f, 1f);

        completeCha.transform.localPosition = new Vector3 (-15f, 13f, -2f);
        completeCha.transform.localRotation = Quaternion.Euler (0f, 0f, 180f);
        completeCha.transform.localScale = new Vector3 (0.3f, 0.3f, 1f);
        completeBg.transform.localScale = Vector3.one;
    }

    IEnumerator CoCompleteEffect ()
    {
        HOTween.To (background, .7f, "color", new Color (0f, 0f, 0f, 0.78f));
        yield return new WaitForSeconds (0.7f);

        // The centre is read once, in world space, after the background fade.
        Vector3 middleTargetPos = marshCenter.transform.position;
        Vector3 targetPos = new Vector3 (15f, 13f, -2f);

        // Insert times are offsets from the start of the sequence. The background slides in from 0
        // to 0.25. From 0.25 to 1.25 the character moves to the centre, turns upright and grows.
        // Around 1.05 to 1.55 both squash and dip. From 1.75 to 2.45 the character flies to (15,
        // 13, -2), spinning and shrinking.
        Sequence seq = new Sequence ();
        TweenParms parms = new TweenParms ().Prop ("localPosition", Vector3.zero);
        seq.Insert (0, HOTween.To (completeBg.transform, .25f, parms));

        parms = new TweenParms ().Prop ("position", middleTargetPos);
        seq.Insert (.25f, HOTween.To (completeCha.transform, 1f, parms));

        parms = new TweenParms ().Prop ("localRotation", new Holoville.HOTween.Plugins.PlugQuaternion (new Vector3 (0f, 0f, 0f)));
        seq.Insert (.25f, HOTween.To (completeCha.transform, 1f, parms));

        parms = new TweenParms ().Prop ("localScale", new Vector3 (1f, 1f, 1f));
        seq.Insert (.25f, HOTween.To (completeCha.transform, 1f, parms));

        parms = new TweenParms ().Prop ("localScale", new Vector3 (1f, .8f, 1f));
        seq.Insert (1.05f, HOTween.To (completeBg.transform, .5f, parms));

        // Vector3 is a value type, so lowering this copy does not change the target already given
        // to the earlier tween.
        middleTargetPos.y -= 1.1f;
        parms = new TweenParms ().Prop ("position", middleTargetPos);
        seq.Insert (1.25f, HOTween.To (completeCha.transform, .5f, parms));

        parms = new TweenParms ().Prop ("localScale", new Vector3 (1f, .9f, 1f));
        seq.Insert (1.25f, HOTween.To (completeCha.transform, .4f, parms));

        parms = new TweenParms ().Prop ("localScale", new Vector3 (1f, 1f, 1f));
        seq.Insert (1.55f, HOTween.To (completeBg.transform, .5f, parms));
            
        parms = new TweenParms ().Prop ("localPosition", targetPos);
        seq.Insert (1.75f, HOTween.To (completeCha.transform, .7f, parms));

        parms = new TweenParms ().Prop ("localRotation", new Holoville.HOTween.Plugins.PlugQuaternion (new Vector3 (0f, 0f, -180f)));
        seq.Insert (1.75f, HOTween.To (completeCha.transform, .7f, parms));

        parms = new TweenParms ().Prop ("localScale",new Vector3 (.3f, .3f, 1f));
        seq.Insert (1.75f, HOTween.To (completeCha.transform, .7f, parms));

        seq.Play ();
        // The wait of 1.7 seconds is shorter than the 2.45-second sequence, so the text appears
        // while the character is still flying out.
        yield return new WaitForSeconds (1.7f);

        //sosweet 발생
        BMSoundHelper.Play ("bounce");
        particleMarsh.Play ();

        sosweet.color = Color.white;
        parms = new TweenParms ().Prop ("localScale", Vector3.one).
            Ease (EaseType.EaseOutBack);
        HOTween.To (sosweet.transform, .7f, parms);

        parms = new TweenParms ().Prop ("localPosition", new Vector3 (0.2f, 5f, -4f)).
            Ease (EaseType.EaseOutBack);
        HOTween.To (sosweet.transform, .7f, parms);
        yield return new WaitForSeconds (.1f);

        BMSoundHelper.Play ("vo_sosweet2");
        yield return new WaitForSeconds (.6f);
        // This snaps to the final position so that the relative bounce below starts from a fixed
        // point.
        sosweet.transform.localPosition = new Vector3 (0.2f, 5f, -4f);

        // This is a relative tween looped 3 times as a yoyo: up 1 unit, back, then up again, at
        // 0.45 seconds each. That makes 1.35 seconds, inside the 1.55-second wait.
        parms = new TweenParms ().Prop ("localPosition", new Vector3 (0f, 1f, 0f), true).
            Ease (EaseType.EaseOutBack).Loops (3, LoopType.Yoyo);
        HOTween.To (sosweet.transform, .45f, parms);

        parms = new TweenParms ().Prop ("localScale", new Vector3 (.06f, .06f, 0f), true).
            Ease (EaseType.EaseOutBack).Loops (3, LoopType.Yoyo);
        HOTween.To (sosweet.transform, .45f, parms);

        yield return new WaitForSeconds (1.55f);

        //창 닫힘
        parms = new TweenParms ().Prop ("localPosition", new Vector3 (0f, -15f, 0f));
        HOTween.To (sosweet.transform, 0.24f, parms);
        parms = new TweenParms ().Prop ("localPosition", new Vector3 (0f, -14f, 0f));
        HOTween.To (completeBg.transform, 0.24f, parms);
    }

    void OnClickSkip (tk2dUIItem item)
    {
        if (isAvailableSkip) {
            isAvailableSkip = false;
            StopCoroutine ("CoCompleteEffect");
            CancelInvoke ("ClosePopup");
            ClosePopup ();
        }
    }
}
