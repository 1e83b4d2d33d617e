/*
 * Holds the particles, sprites and material sets for one pooled block-break effect. Reset places
 * the effect at a board position and puts it back in a quiet state by stopping its particles and
 * hiding its sprites. Recycle starts circle3 and then hands the object back to BMPool.
 */
using TMPro;
using PriveLio;
using UnityEngine;
using Holoville.HOTween;

public class BlockCrash : BMRecycler
{
    public ParticleSystem           piece1;
    public ParticleSystem           piece2;
    public ParticleSystem           piece3;
    public ParticleSystem           piece4;
    public ParticleSystem           powder1;
    public ParticleSystem           powder2;
    public ParticleSystem           circle1;
    public ParticleSystem           circle2;
    public ParticleSystem           circle3;
    public ParticleSystem           circle4;
    public ParticleSystem           changeColor;
    public ParticleSystem           cloud;
    public ParticleSystem           frontCloud;
    public ParticleSystem           booster;
    public ParticleSystem           boosterStar;
    public ParticleSystem           hammerParticle;
    public ParticleSystem           swipe;
    public SpecialEffect2           specialEffect;
    public GameObject               hammer;
    public tk2dSprite               rainbow;
    public GameObject               rainbowBlend;
    public tk2dSprite[]             rainbowSprites;
    public Color[]                  colors;
    public Material[]               colorMaterials;
    public Material[]               circleMaterials;
    public Material[]               pieceMaterials;
    public Material[]               icingColorMaterials;

    public tk2dSprite               twoTwo;
    public tk2dSprite               twoTwoCombination;
    public tk2dSpriteAnimator       twotwoAnimator;
    public ParticleSystem           twotwoBooster;

    private float   circleSize      = 1.875f;
    private float   circleMaxScale  = -1f;

    /// <summary>
    /// Moves the effect to position but replaces z with zPos, which is -50 unless given, so a block
    /// at (1, 2, 0) lands at (1, 2, -50). Scale returns to one so that an earlier scale change does
    /// not carry over. Because it takes arguments, it is a separate overload and not an override of
    /// the parameterless BMRecycler Reset.
    /// </summary>
    private void Reset(Vector3 position, float zPos = -50f)
    {
        Vector3 pos = position;
        pos.z = zPos;
        transform.position = pos;
        transform.localScale = Vector3.one;
        // Looping is turned off on piece1, so when it is played it ends by itself.
        piece1.loop = false;

        // Particles are stopped and sprites hidden so that a reused instance starts with nothing
        // left showing from its last use.
        twotwoBooster.Stop();

        piece1.Stop();
        piece2.Stop();
        piece3.Stop();
        piece4.Stop();
        powder1.Stop();
        powder2.Stop();
        circle1.Stop();
        circle2.Stop();
        circle3.Stop();
        circle4.Stop();
        changeColor.Stop();
        cloud.Stop();
        booster.Stop();
        boosterStar.Stop();
        hammerParticle.Stop();
        swipe.Stop();
        frontCloud.Stop();

        specialEffect.gameObject.SetActive(false);
        hammer.gameObject.SetActive(false);
        rainbow.gameObject.SetActive(false);

        twoTwo.gameObject.SetActive(false);
        twoTwoCombination.gameObject.SetActive(false);
    }

    public void Recycle()
    {
        // circle3 is the one effect this method starts rather than stops, and it starts just
        // before the object is released to the pool.
        circle3.Play();
        BMPool.Abandon(gameObject);
    }
}
