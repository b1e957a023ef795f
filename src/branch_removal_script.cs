/*
 * Acts as a trigger that clears level objects as they pass through it, except while the game is
 * paused. It deletes tagged items on entry, asks the level controller to respawn golden nuts, and
 * deletes trunk pieces on exit.
 */
using UnityEngine;

[System.Serializable]
public class branch_removal_script : MonoBehaviour {
	
	private Transform thisTransform;
	private float treeSectionHeight;
	public _levelControl_Script levelControlScript;
	
	public virtual void Awake() {
		thisTransform = this.transform;
		// This reads the level controller, so that reference must be set before this object wakes.
		treeSectionHeight = levelControlScript.GetTreeSectionHeight();
	}
	
	public virtual void OnTriggerEnter(Collider hit) {
		
		if (Time.timeScale <= 0) {
			return;
		}
		
		if( hit.transform.tag == "Branch" ||
			hit.transform.tag == "Platform" ||
			hit.transform.tag == "Enemy" ||
			hit.transform.tag == "LevelDetailObject" ||
			hit.transform.tag == "Nut" ||
			hit.transform.tag == "Trampoline" 
		)
		{
			Destroy(hit.gameObject);
		}
		
		if(hit.transform.tag == "Golden_Nut") {
			Destroy(hit.gameObject);
			// The nut is recreated through the level controller at the height where it was
			// removed.
			levelControlScript.CreateGoldenNut(hit.transform.position.y);
		}
	}
	
	public virtual void OnTriggerExit(Collider hit) { 
	
		if(Time.timeScale <= 0) {
			return;
		}
	
		if(hit.transform.tag == "Trunk") {
			// A trunk piece is deleted only when this object has moved more than one section
			// height above the piece's origin.
			if(thisTransform.position.y > hit.transform.position.y + treeSectionHeight) {
				Destroy(hit.gameObject);
			}	
		}
	
	}
}
