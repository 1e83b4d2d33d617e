/*
 * A BMRecycler subclass holding a ParticleSystem field; ShowLineEffect has an empty body.
 */
using UnityEngine;

public class Line_Effect : BMRecycler
{
    public ParticleSystem lineEffect;
    
    public void ShowLineEffect()
    {
    }
}
