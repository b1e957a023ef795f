/*
 * Plays a single firework burst, with a random pitch and a random particle count, then deletes
 * itself after 3 s.
 */
using UnityEngine;

[System.Serializable]
public class fireworksBubbleBehavior : MonoBehaviour {
	
	public AudioSource audioSource;
	public ParticleSystem fireworkEmitter;
	public int minParticlesToEmit;
	public int maxParticlesToEmit;
	
	private float startTime;
	private float lifetimeLength = 3.0f;
	
	public virtual void Start () {
		if(audioSource) audioSource.pitch = Random.Range(0.6f, 1.4f);
		// Continuous emission is stopped, so only this one burst is shown.
		fireworkEmitter.Stop();
		// The integer Range excludes the maximum; bounds of 20 and 40 give 20 to 39 particles.
		fireworkEmitter.Emit(Random.Range(minParticlesToEmit, maxParticlesToEmit));
		startTime = Time.time;
	}
	
	public virtual void Update () {
		if(Time.time > startTime + lifetimeLength) {
			Destroy(this.gameObject);
		}
	}
}
