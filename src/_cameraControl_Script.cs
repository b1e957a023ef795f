/*
 * Eases the camera toward a wanted position with per-axis SmoothDamp every frame; the set methods
 * choose that target or move the camera instantly.
 */
using UnityEngine;

[System.Serializable]
public class _cameraControl_Script : MonoBehaviour {

	public float damping = 0.12f;
	public float maxSpeed = 1000.0f;
	
	private Transform thisTransform;
	/// <summary>
	/// This holds SmoothDamp's velocity for each axis and must persist between frames for the
	/// easing to stay smooth.
	/// </summary>
	private Vector3 curVelocity = Vector3.zero;
	/// <summary>
	/// The target starts at the origin, so the camera moves there until a wanted position is set.
	/// </summary>
	private Vector3 wantedPosition = Vector3.zero;
	private Vector3 newPosition = Vector3.zero;
	
	public virtual void Awake() {
		thisTransform = this.transform;
	}
	
	public virtual void Update() {
		
		// Damping is roughly the time in seconds to reach the target; maxSpeed caps the speed on
		// each axis.
		newPosition.x = Mathf.SmoothDamp(thisTransform.position.x, wantedPosition.x, ref curVelocity.x, damping, maxSpeed);
		newPosition.y = Mathf.SmoothDamp(thisTransform.position.y, wantedPosition.y, ref curVelocity.y, damping, maxSpeed);
		newPosition.z = Mathf.SmoothDamp(thisTransform.position.z, wantedPosition.z, ref curVelocity.z, damping, maxSpeed);
		
		thisTransform.position = newPosition;
	}
	
	/// <summary>
	/// This jumps the camera instantly, but the next Update still pulls it toward the wanted
	/// position.
	/// </summary>
	public virtual void SetNewPosition(Vector3 newPosition) {
		thisTransform.position = newPosition;
	}
	public virtual void SetNewPosition(float newX, float newY, float newZ) {
		Vector3 tempPosition = thisTransform.position;
		tempPosition.x = newX;
		tempPosition.y = newY;
		tempPosition.z = newZ;
		thisTransform.position = tempPosition;
	}
	
	public virtual void SetNewWantedPosition(Vector3 newWantedPosition) {
		wantedPosition = newWantedPosition;
	}
	public virtual void SetNewWantedPosition(float newX, float newY, float newZ) {
		wantedPosition.x = newX;
		wantedPosition.y = newY;
		wantedPosition.z = newZ;
	}
	
	public virtual void SetRotation(Vector3 rot) {
		thisTransform.rotation = Quaternion.Euler(rot);
	}
	public virtual void SetRotation(float x, float y, float z) {
		thisTransform.rotation = Quaternion.Euler(x, y, z);
	}
}
