/*
 * Returns the title menu to its main screen when the first touch begins on, or the left mouse
 * button goes down on, this object's GUITexture.
 */
using UnityEngine;

[System.Serializable]
public class back_button_behavior : MonoBehaviour 
{
    public TitleMenuOnScreenGUIBehavior menuControllerScript;
    private Touch touch;

    public void Update()
    {
        // Mouse clicks are checked only when no touches are present.
        if ( ( Input.touchCount ) > 0 ) {
            touch = Input.GetTouch(0);
            if ( touch.phase == TouchPhase.Began && ( gameObject.GetComponent ( typeof ( GUITexture ) ) as GUITexture ).HitTest(touch.position) == true ) {
                menuControllerScript.GoToMainScreen(); 
            }
		} 
		else if ( Input.GetMouseButtonDown ( 0 ) && ( gameObject.GetComponent(typeof ( GUITexture )) as GUITexture).HitTest( Input.mousePosition ) == true ) {
			menuControllerScript.GoToMainScreen(); 
		}
    }
}
