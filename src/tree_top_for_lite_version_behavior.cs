/*
 * Applies the given bark and leaf materials to the tree-top trunk and leaves.
 */
using UnityEngine;

[System.Serializable]
public class tree_top_for_lite_version_behavior : MonoBehaviour {
	
	public GameObject trunkObject;
	public GameObject leavesObject;
	
	public virtual void SetMaterials(Material barkMaterial, Material leavesMaterial) {
		trunkObject.GetComponent<Renderer>().material = barkMaterial;
		leavesObject.GetComponent<Renderer>().material = leavesMaterial;
	}
}
