/*
 * Spins a golden nut at 90 degrees per second around its vertical axis and starts its sparkle
 * particles when it appears.
 */
using UnityEngine;

[System.Serializable]
public class goldenNutBehavior_Script : MonoBehaviour {
	
	private Transform thisTransform;
	private float yRot;
	private float rotationSpeed = 90.0f;
	
	public particleChildrenActivatorScript goldenSparkleParticles;
	
	public virtual void Start(){
		yRot = 0;
		thisTransform = this.transform;
		goldenSparkleParticles.EmitParticles(true);
	}

	public virtual void Update() {
		// The angle grows without bound; Quaternion.Euler wraps it.
		yRot += rotationSpeed * Time.deltaTime;
		thisTransform.rotation = Quaternion.Euler(
			0,
			yRot,
			0
		);
	}
	
	public virtual void OnDestroy() {
	}
}
