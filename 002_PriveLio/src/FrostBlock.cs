/*
 * Declares a component referencing one sprite renderer and an array of particle systems.
 */
using UnityEngine;

public class FrostBlock : MonoBehaviour
{
	public SpriteRenderer sprite;
	public ParticleSystem[] particles;
}
