/*
 * Keeps a GUIText and its four outline copies in step. SetText gives all five the same string, and
 * HideText and ShowText switch all five together, so the outline always matches the main text.
 */
using UnityEngine;

[System.Serializable]
public class guiTextBehavior : MonoBehaviour {

	public GUIText guiTextValue;
	
	public GUIText guiOutline1;
	public GUIText guiOutline2;
	public GUIText guiOutline3;
	public GUIText guiOutline4;
	
	// pubic functions
	public virtual void SetText ( string textString  ){
		guiTextValue.text = textString;
		guiOutline1.text = textString;
		guiOutline2.text = textString;
		guiOutline3.text = textString;
		guiOutline4.text = textString;
	}
	
	public virtual void HideText (){
		guiTextValue.enabled = false;
		guiOutline1.enabled = false;
		guiOutline2.enabled = false;
		guiOutline3.enabled = false;
		guiOutline4.enabled = false;
	}
	
	public virtual void ShowText (){
		guiTextValue.enabled = true;
		guiOutline1.enabled = true;
		guiOutline2.enabled = true;
		guiOutline3.enabled = true;
		guiOutline4.enabled = true;
	}
}
