/*
 * Declares a block referencing a 2D Toolkit sprite and a 2D Toolkit sprite animator.
 */
using UnityEngine;

public class TwoTwo : Block
{
    public tk2dSprite twotwoImg;
    public tk2dSpriteAnimator twotwoAni2;
}
