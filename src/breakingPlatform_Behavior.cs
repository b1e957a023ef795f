/*
 * Holds a platform's planks still until BreakPlatform releases them to fall, then deletes the
 * whole platform 3 s later.
 */
using UnityEngine;

[System.Serializable]
public class breakingPlatform_Behavior : MonoBehaviour {

	private float startTime;
	private float lifeSpan = 3.0f;
	private bool isBreaking;
	
	public Rigidbody[] plankRigidbody;
	private int i;
	
	private Collider colliderComponent;
	
	public virtual void Start () {
		isBreaking = false;
		
		i = 0;
		while(i < plankRigidbody.Length) {
			// The planks stay kinematic and ignore gravity until the break, so they hold their
			// layout.
			plankRigidbody[i].isKinematic = true;
			plankRigidbody[i].useGravity = false;
			i++;
		}
	}

	public virtual void BreakPlatform () {
		isBreaking = true;
		startTime = Time.time;
		
		i = 0;
		// The planks fall apart under gravity.
		while(i < plankRigidbody.Length) {
			plankRigidbody[i].isKinematic = false;
			plankRigidbody[i].useGravity = true;
			i++;
		}
		
		// Without its collider the platform cannot be landed on a second time.
		colliderComponent = GetComponent<Collider>();
		colliderComponent.enabled = false;
	}

	public virtual void Update () {
		if(isBreaking) {
			// This countdown runs only after BreakPlatform has set the start time.
			if(Time.time - startTime > lifeSpan) {
				Destroy(this.gameObject);
			}
		}
	}
}
