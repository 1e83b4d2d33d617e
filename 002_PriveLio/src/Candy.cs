/*
 * Pops its object from zero to full scale with a half-second bounce each time it is enabled. Any
 * unfinished tween is killed first, on enable and on disable, so a stale tween does not keep
 * scaling the object.
 */
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 캔디 스케일 처리.
/// </summary>
public class Candy : MonoBehaviour
{
    private Tweener tweener;

	void OnEnable()
	{
        if (tweener != null && !tweener.destroyed)
        {
            tweener.Kill();
        }

        transform.localScale = Vector3.zero;
        TweenParms parm = new TweenParms()
        .Prop("localScale", Vector3.one)
        .Ease(EaseType.EaseOutBounce);   
        tweener = HOTween.To(transform, 0.5f, parm);
    }

    void OnDisable()
    {
        if ( tweener != null && !tweener.destroyed)
        {
            tweener.Kill();
            tweener = null;
        }
    }
}
