/*
 * Shows a cake that fills with candies as durability falls, with fill level = 4 - durability.
 * Durability 1 lights the first three candies, and durability 4 or more lights none. Each redraw
 * that shows at least one candy plays the candytree1 sound and effect, direct SetSprite calls
 * included.
 */
using UnityEngine;

public class LavaCake : BMRecycler
{
    public GameObject[] candies;
    public GameObject particlePos;

    int durability;
    public int Durability
    {
        get { return durability; }
        set
        {
            // Assigning the current value does nothing, so the sound and effect are not repeated.
            if(value != durability)
            {
                durability = Mathf.Max(0, value);

                SetSprite();
            }
        }
    }

    public void SetSprite()
    {
        int fillLevel = Mathf.Max(0, 4 - durability);

        for (int i = 0, max = candies.Length; i < max; ++i)
        {
            if(i < fillLevel)
            {
                candies[i].SetActive(true);
            }
            else
            {
                candies[i].SetActive(false);
            }
        }

        if(fillLevel > 0)
        {
            BMSoundHelper.Play("candytree1");
            EffectManager.ins.ShowEffect(particlePos.transform.position, "CandyTreeEffect");
        }
    }
}
