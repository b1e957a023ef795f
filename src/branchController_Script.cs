/*
 * Holds one branch's parts and makes it bob after a landing. StartBobbing stamps the start time;
 * Update then tilts the branch each frame from GetBobDegree, which calls StopBobbing once the
 * motion has run its course. Helper methods swap materials and store an item name.
 */
using UnityEngine;

[System.Serializable]
public class branchController_Script : MonoBehaviour {
	
	public GameObject branchObj;
	public GameObject leavesObj;
	public GameObject platformLeavesObject;
	public Transform leavesCenterTransform;
	public float bobStrength = 7.0f;
	
	private float bobStartTime = 0;
	private bool isBobbing = false;
	private Transform thisTransform;
	private float yRotation;
	private float xRotation;
	private float bobMaxDegree = 5.0f;
	private float bobLengthTime = 0.3f;
	
	private bool branchHasItem = false;
	private string branchItemName = string.Empty;
	private int i;
	
	public virtual void Awake () {
		bobStartTime = 0;
		isBobbing = false;
		thisTransform = this.transform;
		
		branchHasItem = false;
		branchItemName = string.Empty;
	}
	
	public virtual void Update () {
		 
		// Only the x tilt is animated; the y rotation comes from SetYRotation.
		if(isBobbing) {
			thisTransform.rotation = Quaternion.Euler(
				GetBobDegree(Time.time - bobStartTime),
				yRotation,
				0
			);
		}
	}
	
	public virtual float GetBobDegree(float elapsedTime) {
		
		// A negative elapsed time is treated as zero.
		if(elapsedTime < 0) elapsedTime = 0;
			
		// The bob lasts 6 × 0.3 = 1.8 s. The formula is a sine wave, scaled by bobStrength and
		// divided by (t⁴+1) so that it dies down. At t=0 the tilt is 0; at t=0.5 it is
		// 7·sin(5.31)/1.0625 ≈ -5.5 degrees.
		if(elapsedTime < 6*bobLengthTime) {
			xRotation = bobStrength * Mathf.Sin(10*elapsedTime/(bobLengthTime*Mathf.PI)) * 1/(Mathf.Pow(elapsedTime, 4) + 1);
		} else {
			xRotation = 0;
			StopBobbing();
		}
		
		return xRotation;
	}
	
	public virtual void StartBobbing() {
		bobStartTime = Time.time;
		isBobbing = true;
	}
	
	public virtual void StopBobbing() {
		isBobbing = false;
		bobStartTime = 0;
		xRotation = 0;
		// This resets the tilt to level but keeps the branch's yaw.
		thisTransform.rotation = Quaternion.Euler(xRotation, yRotation, 0);
	}
	
	public virtual void SetYRotation(float yRot) {
		yRotation = yRot;
	}
	
	public virtual float GetYRotation() {
		return yRotation;
	}
	
	public virtual void SetItem(string itemName) {
		branchHasItem = true;
		branchItemName = itemName;
	}
	
	public virtual string GetItem() {
		return branchItemName;
	}
	
	public virtual GameObject GetBranchObject() {
		return branchObj;
	}
	
	public virtual GameObject GetLeavesObject() {
		return leavesObj;
	}
	
	public virtual void SetLeavesBallMaterial(Material newMaterial) {
		if(leavesObj) leavesObj.GetComponent<Renderer>().material = newMaterial;
	}
	
	public virtual void SetBranchMaterial(Material newMaterial) {
		if(branchObj) branchObj.GetComponent<Renderer>().material = newMaterial;
	}
	
	public virtual void SetPlatformLeavesMaterial(Material newMaterial) {
		if(platformLeavesObject) {
			Material[] tempMaterials = null;
			// Reading materials returns a copy, so a new array filled with the one material is
			// built and assigned back. This covers every material slot.
			tempMaterials = new Material[platformLeavesObject.GetComponent<Renderer>().materials.Length];
			i = 0;
			while(i < platformLeavesObject.GetComponent<Renderer>().materials.Length) {
				tempMaterials[i] = newMaterial;
				i++;
			}
			platformLeavesObject.GetComponent<Renderer>().materials = tempMaterials;
		}
	}
	
	public virtual Vector3 GetLeavesCenter() {
		return leavesCenterTransform.position;
	}
}
