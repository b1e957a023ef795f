/*
 * Shows a three-two-one countdown on two GUITextures: a base image and a highlight copy that grows
 * and fades over each number. Activate resets the highlight and enables both textures. Update then
 * picks the number from the whole seconds elapsed and hides both after three seconds. Timing uses
 * Time.realtimeSinceStartup, so the countdown runs even when Time.timeScale is zero.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Countdown_Behavior : MonoBehaviour
{
	public GUITexture countdownGUITexture;

	public GUITexture countdownHighlightGUITexture;

	public Texture count3;

	public Texture count2;

	public Texture count1;

	private float countDownStartTime;

	private bool isAnimating;

	private Vector3 highlightStartLocalScale;

	private float highlightStartAlpha;

	public Countdown_Behavior() { }

	public virtual void Awake()
	{
		countdownGUITexture.enabled = false;
		countdownHighlightGUITexture.enabled = false;
		isAnimating = false;
		// Scale and alpha are captured once in Awake so that every Activate can restore the
		// highlight to them.
		highlightStartLocalScale = countdownHighlightGUITexture.transform.localScale;
		highlightStartAlpha = this.countdownHighlightGUITexture.color.a;
	}

	public virtual void Update()
	{
		if (isAnimating)
		{
			if (!(Time.realtimeSinceStartup - countDownStartTime >= 1))
			{
				countdownHighlightGUITexture.texture = countdownGUITexture.texture = count3;
				// Multiplying by 2 makes the fade and growth finish in the first half of each
				// second. Lerp clamps its factor, so the highlight stays invisible at double scale
				// for the rest of that second. At 0.25 s the factor is 0.5, giving half the start
				// alpha and 1.5 times the start scale.
				float alpha = Mathf.Lerp(highlightStartAlpha, 0, (Time.realtimeSinceStartup - countDownStartTime) * 2);
				Color color = this.countdownHighlightGUITexture.color;
				color.a = alpha;
				this.countdownHighlightGUITexture.color = color;
				this.countdownHighlightGUITexture.transform.localScale = Vector3.Lerp(highlightStartLocalScale, 2 * highlightStartLocalScale, (Time.realtimeSinceStartup - countDownStartTime) * 2);
			}
			else if (!(Time.realtimeSinceStartup - countDownStartTime >= 2))
			{
				countdownHighlightGUITexture.texture = countdownGUITexture.texture = count2;
				// Subtracting 1 restarts the same half-second pulse for the second number.
				float alpha = Mathf.Lerp(highlightStartAlpha, 0, (Time.realtimeSinceStartup - countDownStartTime - 1) * 2);
				Color color = this.countdownHighlightGUITexture.color;
				color.a = alpha;
				this.countdownHighlightGUITexture.color = color;
				this.countdownHighlightGUITexture.transform.localScale = Vector3.Lerp(highlightStartLocalScale, 2 * highlightStartLocalScale, (Time.realtimeSinceStartup - countDownStartTime - 1) * 2);
			}
			else if (!(Time.realtimeSinceStartup - countDownStartTime >= 3))
			{
				countdownHighlightGUITexture.texture = countdownGUITexture.texture = count1;
				float alpha = Mathf.Lerp(highlightStartAlpha, 0, (Time.realtimeSinceStartup - countDownStartTime - 2) * 2);
				Color color = this.countdownHighlightGUITexture.color;
				color.a = alpha;
				this.countdownHighlightGUITexture.color = color;
				this.countdownHighlightGUITexture.transform.localScale = Vector3.Lerp(highlightStartLocalScale, 2 * highlightStartLocalScale, (Time.realtimeSinceStartup - countDownStartTime - 2) * 2);
			}
			else
			{
				// After three seconds the countdown ends, and both textures stay hidden until the
				// next Activate.
				isAnimating = false;
				countdownGUITexture.enabled = false;
				countdownHighlightGUITexture.enabled = false;
			}
		}
	}

	public virtual void Activate()
	{
		countDownStartTime = Time.realtimeSinceStartup;
		isAnimating = true;
		countdownHighlightGUITexture.texture = countdownGUITexture.texture = count3;
		countdownHighlightGUITexture.transform.localScale = highlightStartLocalScale;
		float startAlpha = highlightStartAlpha;
		Color color = this.countdownHighlightGUITexture.color;
		color.a = startAlpha;
		this.countdownHighlightGUITexture.color = color;
		countdownGUITexture.enabled = true;
		countdownHighlightGUITexture.enabled = true;
	}
}
