/*
 * Extends Panel with a second direction sprite, a second sprite renderer and a second direction
 * value.
 */
using UnityEngine;

public class DefaultPanel : Panel
{
    public tk2dSprite directionImage2;

    SpriteRenderer spriteRenderer2;


    JMF_DIRECTION direction2;
}
