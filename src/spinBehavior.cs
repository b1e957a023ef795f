/*
 * Spins the object around its vertical axis while it is on screen, and exposes the accumulated
 * angle through GetAngle.
 */
using UnityEngine;

[System.Serializable]
public class spinBehavior : MonoBehaviour {
	
	public float rotationSpeed = 180.0f;
	private float yRot;
	private Transform thisTransform;
	private GameObject thisGameObject;
	private bool enableSpin;
	
	public virtual void Start(){
		yRot = 0;
		thisTransform = this.transform;
		thisGameObject = this.gameObject;
		// An object without a renderer always spins, since the visibility callbacks need a
		// renderer to fire.
		if(gameObject.GetComponent(typeof(Renderer))) {
			if(GetComponent<Renderer>().isVisible) {
				enableSpin = true;
			} else {
				enableSpin = false;
			}
		} else {
			enableSpin = true;
		}
	}

	public virtual void Update() {
		if(enableSpin) {
			if(thisGameObject.activeSelf) { 
				yRot += rotationSpeed * Time.deltaTime;
				thisTransform.rotation = Quaternion.Euler(
					0,
					yRot,
					0
				);
			}
		}
	}
	
	public virtual float GetAngle() {
		// This is the raw accumulated yaw in degrees, so it can go far beyond 360.
		return yRot;
	}
	
	public virtual void OnBecameVisible() {
		enableSpin = true;
	}
	
	public virtual void OnBecameInvisible() {
		enableSpin = false;
	}
}
