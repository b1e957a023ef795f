/*
 * Saves the tapped button's number as the "character" preference and starts the game; Close hides
 * the popup and tells the title menu.
 */
using UnityEngine;

[System.Serializable]
public class CharacterSelectScreenBehavior : MonoBehaviour 
{
    public TitleMenuOnScreenGUIBehavior titleMenuControlScript;
    public EvPopupWindow thisEvPopup;

    public void SelectCharacter ( string newCharStringFromButton)
    {
        // A non-numeric button string makes int.Parse throw before anything is saved.
        int newChar = int.Parse(newCharStringFromButton);
        PlayerPrefs.SetInt (  "character" , newChar );
        titleMenuControlScript.StartGame();
    }

    public void Close() 
    {
        thisEvPopup.Deactivate();
        titleMenuControlScript.InfoPopupClosed();
    }
}
