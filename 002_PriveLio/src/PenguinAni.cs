/*
 * Runs a looping squash-and-stretch idle animation for each enabled penguin and keeps a static
 * count of enabled instances. The tween sequence is built once on the first enable, paused on
 * disable and resumed on later enables.
 */
using UnityEngine;
using Holoville.HOTween;

public class PenguinAni : MonoBehaviour {

    private Holoville.HOTween.Sequence idleSeq = null;

    public static int TotalCount
    {
        get; private set;
    }


    void OnEnable()
    {
        // Shared by all instances; OnDisable decrements it, so it counts only the currently
        // enabled components.
        TotalCount++;

        AnimationIdle();
    }

    void OnDisable()
    {
        TotalCount--;

        if (idleSeq != null)
        {
            idleSeq.Pause();
        }
    }

    public void AnimationIdle()
    {
        if (idleSeq == null)
        {
            JMFUtils.autoScale(gameObject);
            // Every scale target below is relative to a unit scale, which is assigned to the
            // transform before the tweens are built.
            Vector3 scaledVector = Vector3.one;
            transform.localScale = scaledVector;
            Vector3 originalPos = transform.localPosition;
            // A loop count of -1 makes the sequence repeat without end.
            idleSeq = new Holoville.HOTween.Sequence(new SequenceParms()
                .Loops(-1)
            );

            TweenParms subParms = new TweenParms()
                .Prop("localScale", new Vector3(
                    scaledVector.x * 1.05f,
                    scaledVector.y * 0.95f,
                    scaledVector.z * 1f))
                .Ease(EaseType.Linear);
            // Four 0.3-second steps start at 0, 0.3, 0.6 and 0.9 seconds: widen to 1.05 by 0.95,
            // return to 1, narrow to 0.95 by 1.05, return to 1, giving a 1.2-second cycle.
            idleSeq.Insert(0f, HOTween.To(transform, 0.3f, subParms));

            subParms = new TweenParms()
                .Prop("localScale", scaledVector)
                .Ease(EaseType.Linear);
            idleSeq.Insert(0.3f, HOTween.To(transform, 0.3f, subParms));


            subParms = new TweenParms()
                .Prop("localScale", new Vector3(
                    scaledVector.x * 0.95f,
                    scaledVector.y * 1.05f,
                    scaledVector.z * 1f))
                .Ease(EaseType.Linear);
            idleSeq.Insert(0.6f, HOTween.To(transform, 0.3f, subParms));

            subParms = new TweenParms()
                .Prop("localScale", scaledVector)
                .Ease(EaseType.Linear);
            idleSeq.Insert(0.9f, HOTween.To(transform, 0.3f, subParms));

            idleSeq.Play();
        }
        else
        {
            // Resumes the sequence paused in OnDisable instead of building another one.
            idleSeq.Play();
        }
    }
}
