/*
 * Holds inspector-tuned timing for a two-leg move: min/max durations for each leg, a stay time
 * between them and an easing per leg. Me returns whichever instance ran Awake last, and null
 * before any has.
 */
using DG.Tweening;
using UnityEngine;

public class TwotwoSpeedController : MonoBehaviour
{
    private static TwotwoSpeedController me;
    public static TwotwoSpeedController Me
    {
        get { return me; }
    }

    public float fromStart2NextPos_Min = 0.15f;
    public float fromStart2NextPos_Max = 0.15f;
    public float stayTime = 0.7f;
    public float fromNextPosToTarget_Min = 0.3f;
    public float fromNextPosToTarget_Max = 0.3f;

    public Ease easeFromStart2NextPos = Ease.Linear;
    public Ease easeFromNextPos2Target = Ease.Linear;

    void Awake()
    {
        me = this;
    }
}
