/*
 * Runs a single HOTween tween on this transform from Start, moving local position, rotation or
 * scale toward targetValue over duration seconds after delay seconds. It repeats forever when
 * isLoop is set. For rotation, the ease goes into PlugQuaternion, and Beyond360 lets targets past
 * 360 degrees turn fully instead of taking the shortest path.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class TweenAnim : MonoBehaviour
{
    public enum TweenType { Position, Rotation, Scale }
    public TweenType tweenType;

    public EaseType ease;

    public Vector3 targetValue;

    public float delay = 0.5f;
    public float duration = 1f;
    public bool isLoop;

    void Start()
    {
        TweenParms parms = new TweenParms();

        switch (tweenType)
        {
            case TweenType.Position:
                parms.Prop("localPosition", targetValue)
                    .Ease(ease);
                break;
            case TweenType.Rotation:
                // The ease is given to the plugin here rather than through parms.Ease as the other
                // cases do.
                parms.Prop("localRotation", new PlugQuaternion(targetValue, ease).Beyond360());
                break;
            case TweenType.Scale:
                parms.Prop("localScale", targetValue).Ease(ease);
                break;
        }

        if (isLoop)
            parms.Loops(-1);

        parms.Delay(delay);

        HOTween.To(transform, duration, parms);
    }
}
