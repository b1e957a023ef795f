/*
 * Shows a height and a nut count as rich-text GUIText and can make that text blink.
 * SetHeightAndNuts rebuilds the strings for the main text and for each outline copy. FlashNuts
 * turns blinking on or off, and while it is on, Update blinks the text by switching the material
 * alpha of the main text and every outline between 0 and 1. Turning blinking off puts full alpha
 * back at once, so the text is never left hidden partway through a blink.
 */
using UnityEngine;

[System.Serializable]
public class HeightAndNutsBehavior : MonoBehaviour {

	string lightColorString = "#aed3ffff";
	string darkColorString  = "#62aaffff";
	string smallFontSize = "40"; // 40
	string largeFontSize = "50";

	public GUIText thisGUIText;
	public GUIText[] outlineGUITexts;
	private int i;

	private bool flashNuts;
	
	// Use this for initialization
	public virtual void Awake (){
		flashNuts = false;
	}
	
	// Update is called once per frame
	public virtual void Update (){
		if (flashNuts) {
			// Time.time * 10 % 3 repeats every 0.3 s, and the text is hidden for the first 0.1 s
			// of each cycle. For example, at 1.05 s the value is 1.5, so the text is visible.
			if (Time.time * 10 % 3 < 1) {
				var alpha = 0;
				Color theColor = thisGUIText.material.color;
				theColor.a = alpha;
				thisGUIText.material.color = theColor;
				for (i = 0; i < outlineGUITexts.Length; i++) {
					Color outlineColor = outlineGUITexts[i].material.color;
					outlineColor.a = alpha;
					outlineGUITexts[i].material.color = outlineColor;
				}
			} else {
				var alpha = 1;
				Color theColor = thisGUIText.material.color;
				theColor.a = alpha;
				thisGUIText.material.color = theColor;
				for (i = 0; i < outlineGUITexts.Length; i++) {
					Color outlineColor = outlineGUITexts[i].material.color;
					outlineColor.a = alpha;
					outlineGUITexts[i].material.color = outlineColor;
				}
			}
		}
	}
	
	// Public functions
	public virtual void SetHeightAndNuts ( int newHeight, int newNuts  ){
		// Numbers use the large size and the dark color, and labels use the small size. The
		// outline copies below leave out the color tags, so they keep their own material color.
		thisGUIText.text = 	"<size=" + smallFontSize + ">Height</size>\n" +
							"<size=" + largeFontSize + ">" + "<color=" + darkColorString + ">" +
							newHeight +
							"</color>" + "</size>" +
							"<size=" + smallFontSize + ">\nNuts</size>\n" +
							"<size=" + largeFontSize + ">" + "<color=" + darkColorString + ">" +
							newNuts +
							"</color>" + "</size>";
		
		for (i = 0; i < outlineGUITexts.Length; i++) {
			outlineGUITexts[i].text = 	"<size=" + smallFontSize + ">Height</size>\n" +
							"<size=" + largeFontSize + ">" +
							newHeight +
							"</size>" +
							"<size=" + smallFontSize + ">\nNuts</size>\n" +
							"<size=" + largeFontSize + ">" +
							newNuts +
							"</size>";
		}
	}

	public virtual void FlashNuts ( bool shouldFlash  ){
		flashNuts = shouldFlash;
		if (!flashNuts) {
			var alpha = 1;
			Color theColor = thisGUIText.material.color;
			theColor.a = alpha;
			thisGUIText.material.color = theColor;
			for (i = 0; i < outlineGUITexts.Length; i++) {
					Color outlineColor = outlineGUITexts[i].material.color;
					outlineColor.a = alpha;
					outlineGUITexts[i].material.color = outlineColor;
			}
		}
	}
}
