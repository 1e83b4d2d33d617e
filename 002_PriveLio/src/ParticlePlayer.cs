/*
 * Plays a group of particle systems on the Particle sorting layer, then returns the object to
 * BMPool once the slowest system has finished.
 */
using UnityEngine;

public class ParticlePlayer : BMRecycler {

	public ParticleSystem[] particleSystems;
	public ParticleSystem[] subParticleSystems;
	
	void Awake()
	{
		foreach (ParticleSystem p in particleSystems) {
			p.GetComponent<Renderer> ().sortingLayerName = "Particle";
		}
		foreach (ParticleSystem p in subParticleSystems) {
			p.GetComponent<Renderer> ().sortingLayerName = "Particle";
		}
	}
	
	public float Play()
	{
		float time = 0;
		foreach( var p in particleSystems)
		{
			p.Play();
			// Adding startLifetime covers particles still alive after emission stops; for example,
			// duration 1 and lifetime 0.5 give 1.5 seconds, and the largest total sets the recycle
			// delay.
			time = Mathf.Max(time, p.duration + p.startLifetime);
		}
		
		Invoke("Recycle", time);
		return time;
	}
	
	
	private void Recycle()
	{
		BMPool.Abandon(gameObject);
	}
}
