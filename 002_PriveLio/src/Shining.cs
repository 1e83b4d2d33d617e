/*
 * Spins the object endlessly around Z, one full turn every duration seconds, clockwise when
 * isClockwise is set because that gives a negative angle. Each enable kills any earlier tween and
 * resets the rotation so spins never stack, and disabling kills the tween.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class Shining : MonoBehaviour
{
    Tweener tweener;
    public float duration = 20f;
    public bool isClockwise = true;

    void OnEnable()
    {
        if (tweener != null && !tweener.destroyed)
            tweener.Kill();

        transform.rotation = Quaternion.Euler(0, 0, 0);
        float angle = isClockwise ? -360 : 360;

        TweenParms parms = new TweenParms()
                .Prop("localRotation", new PlugQuaternion(new Vector3(0, 0, angle)).Beyond360())
                .Loops(-1, LoopType.Restart);
        tweener = HOTween.To(transform, duration, parms);
    }

    void OnDisable()
    {
        if (tweener != null && !tweener.destroyed)
        {
            tweener.Kill();
            tweener = null;
        }
    }
}
