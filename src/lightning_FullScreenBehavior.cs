/*
 * Shows a full-screen lightning texture for 0.07 s from Awake, then a white flash for the next
 * 0.05 s, then destroys its game object. The whole effect lasts 0.12 s.
 */
using UnityEngine;

[System.Serializable]
public class lightning_FullScreenBehavior : MonoBehaviour {
	
	public GUITexture lightningGUI;
	public GUITexture whiteFlashGUI;
	
	private float startTime;
	private float flashLength = 0.05f;
	private float lightningLength = 0.07f;
	 
	// Use this for initialization
	public virtual void  Awake (){
		startTime = Time.time;
	}

	// Update is called once per frame
	public virtual void Update (){
		if (Time.time - startTime < lightningLength) {
			whiteFlashGUI.enabled = false;
			lightningGUI.enabled = true;
		} else if (Time.time - startTime < lightningLength + flashLength) {
			whiteFlashGUI.enabled = true;
			lightningGUI.enabled = false;
		} else {
			Destroy (gameObject);
		}
	}
}
