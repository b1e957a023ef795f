/*
 * Fades a nut-loss effect during its final second and then deletes it, 2 s after it starts.
 */
using UnityEngine;

[System.Serializable]
public class nutLossBehavior_Script : MonoBehaviour {
	
	private float startTime;
	private float lengthOfLife = 2.0f;
	private GameObject thisGameObject;
	private Renderer thisRenderer;
	
	public virtual void Start() {
	
		thisGameObject = this.gameObject;
		thisRenderer = GetComponent<Renderer>();
		startTime = Time.time;
	}
	
	public virtual void Update() {
	
		Color tempColor = thisRenderer.material.color;
		// Lerp clamps its input to 0–1, so alpha stays 1 for the first second. At 1.5 s the input
		// is 1.5-2+1 = 0.5, which gives alpha 0.5.
		tempColor.a = Mathf.Lerp(1, 0, Time.time - startTime - lengthOfLife + 1);
		thisRenderer.material.color = tempColor;
	
		if(Time.time > startTime + lengthOfLife) {
			Destroy(thisGameObject);
		}
	}

}
