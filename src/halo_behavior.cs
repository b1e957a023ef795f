/*
 * Keeps a halo turned toward the main camera in the horizontal plane. The turning runs only while
 * Unity reports the object's renderer as visible.
 */
using UnityEngine;

[System.Serializable]
public class halo_behavior : MonoBehaviour {
	
	private Transform haloTransform;
	private Transform mainCameraTransform;
	private Renderer thisRenderer;
	private bool nutIsVisible;
	private Vector3 targetPoint;
	
	public virtual void Start () {
		thisRenderer = GetComponent<Renderer>();
		GameObject mainCameraObject = GameObject.FindWithTag("MainCamera");
		mainCameraTransform = mainCameraObject.transform;
		haloTransform = transform;
		nutIsVisible = true;
	}
	
	public virtual void Update () {
	
		if(nutIsVisible) {
			targetPoint = mainCameraTransform.position;
			// Matching the target's height to the halo keeps it upright, so it only turns about
			// the y axis.
			targetPoint.y = haloTransform.position.y;
			haloTransform.LookAt(targetPoint);
		}
	}
	
	/// <summary>
	/// These callbacks need a Renderer on this object to be triggered.
	/// </summary>
	public virtual void OnBecameVisible () {
		nutIsVisible = true;
	}
	
	public virtual void OnBecameInvisible () {
		nutIsVisible = false;
	}
}
