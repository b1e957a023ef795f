/*
 * While the play button is enabled, a touch beginning on it or a left click on it starts the game;
 * mouse clicks count only when no touches are present.
 */
using UnityEngine;

[System.Serializable]
public class instructionsScreenBehavior : MonoBehaviour 
{
    public GUITexture playButtonGUI;
    public TitleMenuOnScreenGUIBehavior titleMenuScript;
    private Touch touch;

    public void Update()
    {
        if ( playButtonGUI.enabled ) {	
            if ( ( Input.touchCount ) > 0 ) {
                touch = Input.GetTouch(0);
                if ( touch.phase == TouchPhase.Began && playButtonGUI.HitTest(touch.position) == true ) {
                    titleMenuScript.StartGame();
                }
		    }
		else if ( Input.GetMouseButtonDown ( 0 ) && playButtonGUI.HitTest( Input.mousePosition ) == true ) {
			titleMenuScript.StartGame();
		}}
    }
}
