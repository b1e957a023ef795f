/*
 * Turns a press on the instructions button into a switch from the about screen to instructions
 * through the title screen controller, checked every frame.
 */
using UnityEngine;

[System.Serializable]
public class aboutScreenBehavior : MonoBehaviour
{
    public GUITexture instructionsButtonGUI;
    private Touch touch;
	public TitleMenuOnScreenGUIBehavior titleScreenControllerScript;
	
	public virtual void Update ()
	{
		if (Input.touchCount > 0) {
			touch = Input.GetTouch (0);
			
			if (touch.phase == TouchPhase.Began) {
				if (instructionsButtonGUI.HitTest (touch.position)) {
					titleScreenControllerScript.GoToInstructionsFromAboutScreen ();
				}
			}		
		} else {
			// Mouse clicks are checked only on frames with no touches at all.
			if (Input.GetMouseButtonDown (0)) {
				if (instructionsButtonGUI.HitTest (Input.mousePosition)) {
					titleScreenControllerScript.GoToInstructionsFromAboutScreen ();	
				}
			}			
		}
	}
}
