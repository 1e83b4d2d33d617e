/*
 * Makes a sparkle sprite flash at random moments. A coroutine waits 0 to 4 seconds, tweens the
 * sprite to opaque yellow over one second, then back to transparent white over one second, and
 * repeats. Disabling kills the sprite's tweens and stops the coroutine by name, so the next enable
 * restarts the loop from transparent.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// 캔디 아래의 스파클 효과.
/// </summary>
public class Bling : MonoBehaviour
{
    public tk2dSprite bling;

    void OnEnable()
    {
        StartCoroutine("CoBling");
    }

    void OnDisable()
    {
        HOTween.Kill(bling);
        StopCoroutine("CoBling");
    }

    IEnumerator CoBling()
    {
        bling.color = new Color(1, 1, 1, 0);

        while (true)
        {
            var delay = Random.Range(0f, 4f);
            yield return new WaitForSeconds(delay);

            bling.gameObject.SetActive(true);
            bling.transform.localRotation = Quaternion.identity;

            var parm = new TweenParms().Prop("color", new Color(1, 1, 0, 1));
            HOTween.To(bling, 1, parm);

            yield return new WaitForSeconds(1);

            parm = new TweenParms().Prop("color", new Color(1, 1, 1, 0));
            HOTween.To(bling, 1, parm);

            yield return new WaitForSeconds(1);
        }
    }
}
