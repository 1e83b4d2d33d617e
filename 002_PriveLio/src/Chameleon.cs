/*
 * Declares a block with a default index, sprite and material arrays, and a cached renderer.
 */
using UnityEngine;

public class Chameleon : Block
{
    public int defaultIndex;
    public Sprite[] sprites;
    public Material[] materials;

    private SpriteRenderer spriteRenderer;
}
