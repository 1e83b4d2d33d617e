/*
 * Declares a component referencing an animation object and a 2D Toolkit sprite animator.
 */
using UnityEngine;

public class Glazer : MonoBehaviour
{
    public GameObject animation;
    public tk2dSpriteAnimator animator;
}
