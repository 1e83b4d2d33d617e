/*
 * A BMRecycler subclass whose ShowTouchEffect plays the assigned particle system.
 */
using UnityEngine;

public class TouchBlock : BMRecycler
{
    public ParticleSystem _touchEffect;

    public void ShowTouchEffect()
    {
        _touchEffect.Play();
    }
}
