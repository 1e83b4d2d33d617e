/*
 * Declares a component holding a sprite array and a private cached sprite renderer.
 */
using UnityEngine;

public class ColorIcing : MonoBehaviour
{
    public Sprite[] sprites;

    private SpriteRenderer spriteRenderer;
}
