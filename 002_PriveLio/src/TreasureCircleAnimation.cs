/*
 * Runs a repeating highlight. Enabling the object hides the circle and starts CoDo. Every six
 * seconds (a 4 s wait, then 1 s and 1 s), CoDo enables the image, fades the circle in while
 * turning it, fades it out again and disables the image. OnDisable kills the circle's tweens and
 * stops CoDo by the same string name it was started with.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System.Collections;
using UnityEngine;

public class TreasureCircleAnimation : MonoBehaviour
{
    public tk2dSprite circle;
    public PuddingAnimation image;

    void OnEnable()
    {
        circle.gameObject.SetActive(false);
        image.enabled = false;
        StartCoroutine("CoDo");
    }

    void OnDisable()
    {
        HOTween.Kill(circle.transform);
        HOTween.Kill(circle);
        circle.gameObject.SetActive(false);
        StopCoroutine("CoDo");
    }

    IEnumerator CoDo()
    {
        circle.color = new Color(1f, 1f, 1f, 0f);

        while (true)
        {
            yield return new WaitForSeconds(4f);

            image.enabled = true;
            circle.gameObject.SetActive(true);
            // Resetting to identity makes each pass turn from 0 to 90 degrees. The 2 s turn ends
            // together with the fade-out (1 s wait plus 1 s fade).
            circle.transform.localRotation = Quaternion.identity;

            TweenParms parm;
            parm = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.65f));
            HOTween.To(circle, 1f, parm);

            parm = new TweenParms().Prop("localRotation", new PlugQuaternion(new Vector3(0f, 0f, 90f), EaseType.Linear, false).Beyond360());
            HOTween.To(circle.transform, 2f, parm);

            yield return new WaitForSeconds(1f);

            parm = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f));
            HOTween.To(circle, 1f, parm);

            yield return new WaitForSeconds(1f);

            image.enabled = false;
        }
    }
}
