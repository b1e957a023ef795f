/*
 * Draws a texture over the whole screen. Its alpha falls from 1 to 0 over lifeSpan seconds after
 * Start, and the object is destroyed three seconds after Start.
 */
using UnityEngine;

[System.Serializable]
public class GUI_FadeFromWhiteBehavior : MonoBehaviour {

	public Texture2D theTexture;
	public float lifeSpan = 1f;
	private float StartTime;

	// Use this for initialization
	public virtual void Start() {
		StartTime = Time.time;
	}
	
	// Update is called once per frame
	public virtual void Update() {
		if (Time.time - StartTime >= 3) {
			Destroy(gameObject);
		}
	}

	public virtual void OnGUI () {
		GUI.color = Color.white;
		// Mathf.Lerp clamps t, so with lifeSpan 1 the alpha is 0.5 at 0.5 s and stays 0 after 1 s.
		var alpha = Mathf.Lerp(1f, 0, (Time.time - StartTime) / lifeSpan);
		var oldColor = GUI.color;
		oldColor.a = alpha;
		GUI.color = oldColor;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), theTexture);
	}
}
