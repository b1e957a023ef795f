/*
 * Animates a one-shot announcement. The text slides in from the left while fading in, flashes
 * white twice, and holds while a highlight copy swells and fades. It then slides out to the right
 * and destroys both objects. The timeline is measured from Awake, and positions are viewport
 * coordinates, so x 0.5 is the screen centre.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class announcementTextBehavior : MonoBehaviour
{
	private GameObject thisGUITextObject;

	private GUIText thisGUIText;

	private Transform thisTransform;

	private GUIText highlightGUIText;

	private Transform highlightGUITextTransform;

	public GameObject highlightGUITextObject;

	public Color defaultFontColor;

	public Color whiteFontColor;

	private float startTime;

	private Vector3 targetPos;

	private Vector3 startPos;

	private Vector3 endPos;

	private float animateTime;

	private float flashTime;

	private float stayTime;

	public GUIText[] outlineTexts;

	public announcementTextBehavior()
	{
		targetPos = new Vector3(0.5f, 0.28f, 100);
		startPos = new Vector3(-0.5f, 0.28f, 100);
		endPos = new Vector3(1.5f, 0.28f, 100);
		animateTime = 0.2f;
		flashTime = 0.07f;
		stayTime = 2f;
	}

	public virtual void Awake()
	{
		thisGUIText = GetComponent<GUIText>();
		thisTransform = this.transform;
		thisGUITextObject = this.gameObject;
		highlightGUIText = (GUIText)highlightGUITextObject.GetComponent(typeof(GUIText));
		highlightGUITextTransform = (Transform)highlightGUITextObject.GetComponent(typeof(Transform));
		startTime = Time.time;
		thisTransform.position = startPos;
		thisGUIText.material.color = defaultFontColor;
	}

	public virtual void Update()
	{
		// With the defaults, the timeline runs as follows: 0 to 0.2 s slide in; 0.2 to 0.41 s
		// three 0.07 s colour steps (white, default, white); 0.41 to 2.2 s hold; 2.2 to 2.4 s
		// slide out; then destroy.
		if (!(Time.time - startTime >= animateTime))
		{
			thisTransform.position = Vector3.Lerp(startPos, targetPos, (Time.time - startTime) / animateTime);
			float alpha = Mathf.Lerp(0, 1, (Time.time - startTime) / animateTime);
			Color color = thisGUIText.material.color;
			color.a = alpha;
			thisGUIText.material.color = color;
		}
		else if (!(Time.time - startTime >= animateTime + flashTime))
		{
			thisGUIText.material.color = whiteFontColor;
		}
		else if (!(Time.time - startTime >= animateTime + flashTime + flashTime))
		{
			thisGUIText.material.color = defaultFontColor;
		}
		else if (!(Time.time - startTime >= animateTime + flashTime + flashTime + flashTime))
		{
			thisGUIText.material.color = whiteFontColor;
		}
		else if (!(Time.time - startTime >= animateTime + stayTime))
		{
			thisGUIText.material.color = defaultFontColor;
			// Position and full alpha are forced here in case the last slide-in frame ended short
			// of the target.
			thisTransform.position = targetPos;
			int fullAlpha = 1;
			Color color = thisGUIText.material.color;
			color.a = fullAlpha;
			thisGUIText.material.color = color;
			// The factor is unscaled seconds since the slide-in ended, so the highlight reaches
			// 1.5 times scale and zero alpha 1 s into the hold and stays there.
			highlightGUITextTransform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(1.5f, 1.5f, 1.5f), Time.time - startTime - animateTime);
			float highlightAlpha = Mathf.Lerp(1, 0, Time.time - startTime - animateTime);
			Color highlightColor = highlightGUIText.material.color;
			highlightColor.a = highlightAlpha;
			highlightGUIText.material.color = highlightColor;
		}
		else if (!(Time.time - startTime >= animateTime + stayTime + animateTime))
		{
			// The highlight is hidden for the exit so that only the main text slides away.
			int noAlpha = 0;
			Color highlightColor = highlightGUIText.material.color;
			highlightColor.a = noAlpha;
			highlightGUIText.material.color = highlightColor;
			thisTransform.position = Vector3.Lerp(targetPos, endPos, (Time.time - startTime - animateTime - stayTime) / animateTime);
			float alpha = Mathf.Lerp(1, 0, (Time.time - startTime - animateTime - stayTime) / animateTime);
			Color color = thisGUIText.material.color;
			color.a = alpha;
			thisGUIText.material.color = color;
		}
		else if (!(Time.time - startTime <= animateTime + stayTime + animateTime))
		{
			// Destroying the highlight as well keeps it from outliving the announcement.
			Destroy(highlightGUITextObject);
			Destroy(thisGUITextObject);
		}
	}

	public virtual void SetText(string newText)
	{
		thisGUIText.text = newText;
		highlightGUIText.text = newText;
		for (int i = 0; i < outlineTexts.Length; i++)
		{
			outlineTexts[i].text = newText;
		}
		// Resetting to the default colour also resets the alpha to that colour's value.
		thisGUIText.material.color = defaultFontColor;
	}
}
