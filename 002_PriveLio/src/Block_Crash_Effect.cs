/*
 * A BMRecycler subclass exposing a ParticleSystem field and an empty ShowLineEffect method.
 */
using UnityEngine;

public class Block_Crash_Effect : BMRecycler
{
    public ParticleSystem blockCrashEffect;

    public void ShowLineEffect()
    {
    }
}
