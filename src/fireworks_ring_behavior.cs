/*
 * Plays a firework show that deletes itself after 3.5 s. Sparks stop after 3 s, while bursts are
 * spawned every 0.15 to 0.7 s at random points around the tree. SetParticleModes can switch either
 * effect on or off, and SetTargetTransform sets the height reference for bursts.
 */
using UnityEngine;

[System.Serializable]
public class fireworks_ring_behavior : MonoBehaviour {
	
	public ParticleSystem[] sparkParticles;
	public GameObject fireworksParticles;
	
	private float startTime;
	private float sparkParticleEmissionLength = 3.0f;
	private float totalLifeSpan = 3.5f;
	private bool emittingSparks;
	private bool emittingFireworks;
	private int i;
	
	private Vector3 fireworkLowerRange;
	private Vector3 fireworkUpperRange;
	private float treeSectionRadius = 6.0f;
	private Vector3 nextLocation;
	private float nextFireworkTime;
	
	private Transform targetTransform;
	
	public virtual void Awake() {
		// Bursts fall within ±12 units, which is twice the tree radius, on each axis.
		fireworkLowerRange = new Vector3(-2*treeSectionRadius, -2*treeSectionRadius, -2*treeSectionRadius);
		fireworkUpperRange = new Vector3(2*treeSectionRadius, 2*treeSectionRadius, 2*treeSectionRadius);
		
		startTime = Time.time;
		nextFireworkTime = Time.time;
		emittingSparks = true;
		emittingFireworks = true;
		
		targetTransform = transform;
	}
	
	public virtual void Update () {
		if(emittingSparks) {
			if(Time.time - startTime > sparkParticleEmissionLength) {
				emittingSparks = false;
				i = 0;
				while(i < sparkParticles.Length) {
					sparkParticles[i].Stop();
					i++;
				}
			}
		}
		
		if(emittingFireworks) {
			if(Time.time > nextFireworkTime) {
				
				nextLocation.x = Random.Range(fireworkLowerRange.x, fireworkUpperRange.x);
				// When x lies within the tree radius, z is pushed to 6–12 units on either side so
				// the burst is not placed inside the trunk. For example, x=3 gives z in [-12,-6]
				// or [6,12].
				if(Mathf.Abs(nextLocation.x) < treeSectionRadius) {
					if(Random.value > 0.5f) {
						nextLocation.z = Random.Range(fireworkLowerRange.z, fireworkLowerRange.z*0.5f);
					} else {
						nextLocation.z = Random.Range(fireworkUpperRange.z*0.5f, fireworkUpperRange.z);
					}
				} else {
					nextLocation.z = Random.Range(fireworkLowerRange.z, fireworkUpperRange.z);
				}
				
				// Only the height follows the target; x and z are absolute world coordinates.
				nextLocation.y = Random.Range(fireworkLowerRange.y, fireworkUpperRange.y) + targetTransform.position.y;
				Instantiate(fireworksParticles, nextLocation, Quaternion.identity);
				nextFireworkTime = Time.time + Random.Range(0.15f, 0.7f);
			}
		}
		
		// Removal depends only on elapsed time, whatever mode has been set.
		if(Time.time - startTime > totalLifeSpan) {
			Destroy(this.gameObject);
		}
	}
	
	public virtual void SetParticleModes(bool sparks, bool fireworks) {
		emittingSparks = sparks;
		emittingFireworks = fireworks;
		
		i = 0;
		while(i < sparkParticles.Length) {
			if(emittingSparks) {
				sparkParticles[i].Play();
			} else {
				sparkParticles[i].Stop();
			}
			i++;
		}
	}
	
	public virtual void SetTargetTransform(Transform targetTrans) {
		targetTransform = targetTrans;
	}
}
