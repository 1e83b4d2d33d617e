/*
 * Repeats a glow on a tk2dSprite while the component is enabled. Each cycle waits four seconds,
 * fades the circle in to 65% alpha over one second while it turns 90 degrees over two seconds,
 * then fades it back out during the second half of the turn. OnDisable kills the tweens and stops
 * the loop, so re-enabling starts again from transparent.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class BackShiningAnimation : MonoBehaviour
{
    public tk2dSprite circle;

    void OnEnable()
    {
        // Started by name so that OnDisable can stop it with StopCoroutine("CoDo").
        StartCoroutine("CoDo");
    }

    void OnDisable()
    {
        // Rotation tweens target the transform and color tweens target the sprite, so both targets
        // must be killed.
        HOTween.Kill(circle.transform);
        HOTween.Kill(circle);

        StopCoroutine("CoDo");
    }

    IEnumerator CoDo()
    {
        circle.color = new Color(1f, 1f, 1f, 0f);

        while (true)
        {
            yield return new WaitForSeconds(4f);

            // Resetting to identity makes every cycle turn from 0 to 90 degrees instead of adding
            // to the last turn.
            circle.transform.localRotation = Quaternion.identity;

            var parm = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.65f));
            HOTween.To(circle, 1f, parm);

            parm = new TweenParms().Prop("localRotation", new PlugQuaternion(new Vector3(0, 0, 90)).Beyond360());
            HOTween.To(circle.transform, 2f, parm);

            yield return new WaitForSeconds(1f);

            parm = new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f));
            HOTween.To(circle, 1f, parm);

            yield return new WaitForSeconds(1f);
        }
    }
}
