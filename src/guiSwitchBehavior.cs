/*
 * Swaps the GUITexture on the same game object between onTexture and offTexture, following the
 * bool passed to SetMode.
 */
using UnityEngine;

[System.Serializable]
public class guiSwitchBehavior : MonoBehaviour {
	
	public Texture onTexture;
	public Texture offTexture;
	
	// pubic functions
	public virtual void SetMode ( bool modeBool  ){
		if (modeBool) {
			gameObject.GetComponent<GUITexture>().texture = onTexture;
		} else {
			gameObject.GetComponent<GUITexture>().texture = offTexture;
		}
	}
}
