/*
 * Contract for show and hide animations, each run as a Unity coroutine through IEnumerator.
 */
using System.Collections;
using UnityEngine;

public interface IAnimationHandler
{
    IEnumerator CoShowAnimation();
    IEnumerator CoHideAnimation();
}
