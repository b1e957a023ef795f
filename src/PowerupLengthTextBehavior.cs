/*
 * Shows a text announcement that stays fully visible for a fixed time, then slides down slightly
 * while fading out, and copies text, alpha and visibility to any outline texts. Announce sets the
 * text, resets position and alpha, and starts the timer. Update runs the hold and fade phases each
 * frame from Time.time. Awake must run before the first Announce, because it captures the starting
 * position and alpha and then hides the text.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PowerupLengthTextBehavior : MonoBehaviour
{
	
	public GUIText[] outlineGUITexts;

	private Vector3 startPosition;

	private Vector3 fadePosition;

	private float startAlpha;

	private Transform thisTransform;

	private GUIText thisGUIText;

	private float startTime;

	private float animationLength;

	private float solidTimeLength;

	private bool isAnimating;

	/// <summary>
	/// Loop index kept as a field and reused by Update and Announce, so neither may call the other
	/// from inside its loop.
	/// </summary>
	private int i;

	public PowerupLengthTextBehavior()
	{
		animationLength = 0.3f;
		solidTimeLength = 0.75f;
	}

	public virtual void Awake()
	{
		thisTransform = this.transform;
		thisGUIText = GetComponent<GUIText>();
		startPosition = thisTransform.localPosition;
		fadePosition = startPosition;
		// The fade ends 0.05 local units below the resting position.
		fadePosition.y -= 0.05f;
		// Read before the alpha is zeroed below, so the material's authored alpha becomes the peak
		// that Announce restores.
		startAlpha = thisGUIText.material.color.a;
		int tempAlpha = 0;
		Color tempColor = thisGUIText.material.color;
		tempColor.a = tempAlpha;
		thisGUIText.material.color = tempColor;
		thisGUIText.enabled = false;
	}

	public virtual void Update()
	{
		if (isAnimating)
		{
			float tempAlpha;
			Color tempColor;
			// With the defaults the text stays solid for 0.75 s, fades over the next 0.3 s and is
			// disabled once 1.05 s have passed.
			if (Time.time - startTime < solidTimeLength)
			{
				thisTransform.localPosition = startPosition;
				tempAlpha = startAlpha;
				tempColor = thisGUIText.material.color;
				tempColor.a = tempAlpha;
				thisGUIText.material.color = tempColor;
				i = 0;
				while (i < outlineGUITexts.Length)
				{
					tempAlpha = thisGUIText.material.color.a;
					tempColor = outlineGUITexts[i].material.color;
					tempColor.a = tempAlpha;
					outlineGUITexts[i].material.color = tempColor;
					i++;
				}
			}
			else
			{
				// Mathf and Vector3 Lerp clamp t to 0..1, so the text stops at fadePosition and
				// alpha 0 even if a frame overshoots.
				thisTransform.localPosition = Vector3.Lerp(startPosition, fadePosition, (Time.time - startTime - solidTimeLength) / animationLength);
				tempAlpha = Mathf.Lerp(startAlpha, 0f, (Time.time - startTime - solidTimeLength) / animationLength);
				tempColor = thisGUIText.material.color;
				tempColor.a = tempAlpha;
				thisGUIText.material.color = tempColor;
				if (Time.time - startTime - solidTimeLength > animationLength)
				{
					isAnimating = false;
					int tempAlpha2 = 0;
					Color tempColor2 = thisGUIText.material.color;
					tempColor2.a = tempAlpha2;
					thisGUIText.material.color = tempColor2;
					thisGUIText.enabled = false;
				}
				i = 0;
				while (i < outlineGUITexts.Length)
				{
					// The outlines fade five times faster than the main text: 0.3 / 5 = 0.06 s
					// after the hold ends they are already transparent.
					tempAlpha = Mathf.Lerp(startAlpha, 0f, (Time.time - startTime - solidTimeLength) / animationLength * 5f);
					tempColor = outlineGUITexts[i].material.color;
					tempColor.a = tempAlpha;
					outlineGUITexts[i].material.color = tempColor;
					// Once the main text is disabled at the end of the fade, the outlines are
					// hidden with it.
					outlineGUITexts[i].enabled = thisGUIText.enabled;
					i++;
				}
			}
		}
	}

	public virtual void Announce(string announceText)
	{
		float tempAlpha;
		Color tempColor;
		thisGUIText.text = announceText;
		startTime = Time.time;
		isAnimating = true;
		thisTransform.localPosition = startPosition;
		tempAlpha = startAlpha;
		tempColor = thisGUIText.material.color;
		tempColor.a = tempAlpha;
		thisGUIText.material.color = tempColor;
		thisGUIText.enabled = true;
		i = 0;
		while (i < outlineGUITexts.Length)
		{
			outlineGUITexts[i].text = thisGUIText.text;
			tempAlpha = thisGUIText.material.color.a;
			Color tempColor2 = outlineGUITexts[i].material.color;
			tempColor2.a = tempAlpha;
			outlineGUITexts[i].material.color = tempColor2;
			outlineGUITexts[i].enabled = true;
			i++;
		}
	}
}
