/*
 * Draws a syrup jar whose tinted syrup sprite grows as Durability drops, and plays a burst through
 * ShowBlast. Reset must run first: it picks the color, sets Durability to 3 and lays out the
 * sprites. The Durability setter does not redraw, so SetSprite has to be called after changing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JamJar : Panel
{
    public SpriteRenderer fg;
    public SpriteRenderer bg;

    public SpriteRenderer[] blasts;

    public GameObject blast;

    public GameObject mask;

    public tk2dSlicedSprite sprite;

    public Sprite[] fgSprites;
    public Sprite[] bgSprites;
    public Sprite[] blastSprites;

    /// <summary>
    /// One tint per color index; Reset expects an index from 0 to 5 that is also valid in
    /// blastSprites.
    /// </summary>
    Color[] colors = new Color[]
    {
        new Color(253.0f / 255.0f, 47.0f / 255.0f, 82.0f / 255.0f),
        new Color(255.0f / 255.0f, 216.0f / 255.0f, 0.0f),
        new Color(83.0f / 255.0f, 247.0f / 255.0f, 0.0f),
        new Color(48.0f / 255.0f, 141.0f / 255.0f, 255.0f / 255.0f),
        new Color(223.0f / 255.0f, 0.0f, 237.0f / 255.0f),
        new Color(255.0f / 255.0f, 126.0f / 255.0f, 0.0f),
    };

    int colorIndex;

    int durability;
    public int Durability
    {
        get { return durability; }
        // Negative values are stored as 0. The jar is not redrawn here.
        set
        {
            if (value != durability)
            {
                durability = Mathf.Max(0, value);
            }
        }
    }

    public void Reset(int _colorIndex)
    {
        fg.gameObject.FadeIn(0, 1);
        bg.gameObject.FadeIn(0, 1);
        blast.SetActive(false);
        blast.transform.localPosition = new Vector3(0, 0, -2);

        mask.SetActive(true);

        Durability = 3;

        colorIndex = _colorIndex;

        sprite.color = colors[colorIndex];
        sprite.spriteName = "block_candyjar_syrup";
        // Nine-slice borders given as fractions of the syrup sprite; CoShowBlast clears them when
        // it swaps to the other sprite.
        sprite.SetBorder(0, 0.413f, 0, 0.587f);

        // Assumes blasts holds at least three renderers.
        for (int i = 0; i < 3; ++i)
        {
            blasts[i].sprite = blastSprites[colorIndex];
        }

        SetSprite();

        sprite.gameObject.FadeIn(0, 1);
    }

    public void SetSprite()
    {
        // Durability 3 gives fill level 0 and height 23, 2 gives 40, and 1 gives 60. Durability 0
        // gives fill level 3, which GetAmount also maps to 60.
        int fillLevel = Mathf.Max(0, 3 - Durability);

        fg.sprite = fgSprites[0];
        bg.sprite = bgSprites[0];
        sprite.dimensions = new Vector2(60, GetAmount(fillLevel));
    }

    public void ShowBlast()
    {
        fg.sprite = fgSprites[1];
        bg.sprite = bgSprites[1];

        StartCoroutine("CoShowBlast");
    }

    /// <summary>
    /// Hides the blast and waits 0.1 s. It then drops the mask, swaps to the full syrup sprite and
    /// fades out the jar, and flashes the blast in and out over another 0.1 s.
    /// </summary>
    IEnumerator CoShowBlast()
    {
        blast.FadeOutRecursively(0.1f, false);

        yield return new WaitForSeconds(0.1f);

        blast.SetActive(true);

        mask.SetActive(false);

        sprite.spriteName = "block_candyjar_fat_syrub";
        sprite.SetBorder(0, 0, 0, 0);
        sprite.dimensions = new Vector2(61, 66);

        sprite.gameObject.FadeOut(0.1f, false);
        fg.gameObject.FadeOut(0.1f, false);
        bg.gameObject.FadeOut(0.1f, false);

        blast.FadeInRecursively(0.1f, 1);

        yield return new WaitForSeconds(0.1f);

        blast.FadeOutRecursively(0.1f, false);
    }

    /// <summary>
    /// The result is used as the sprite's height. Any fill level outside 0 to 2 falls back to 60.
    /// </summary>
    private float GetAmount(int fillLevel)
    {
        float height = 60;

        switch (fillLevel)
        {
            case 0:
                height = 23;
                break;

            case 1:
                height = 40;
                break;

            case 2:
                height = 60;
                break;
        }

        return height;
    }
}
