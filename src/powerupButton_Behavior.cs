/*
 * Holds at most one stored power-up mode. A tap, a mouse click on the button, or the Space key
 * passes that mode to the player's control script and clears it. SetMode swaps the texture and
 * picks one of three animations: a pop-in when the button was empty, a highlight pulse when a
 * different mode replaces the stored one, or a fade-out for any unrecognized name. All three share
 * startTime and animationLength and are advanced in Update from Time.time. Start needs an object
 * tagged Player that carries _playerControl_Script.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class powerupButton_Behavior : MonoBehaviour
{
	
	public  AudioSource audioSource;
	
	public  Texture2D redTexture;

	public  Texture2D blueTexture;

	public  Texture2D invincibleTexture;

	public  Texture2D lightningTexture;

	public  Texture2D nullTexture;

	public  GameObject highlightGUI;

	private GUITexture highlightGUITexture;

	private Transform highlightGUITransform;

	private GUITexture thisGUITexture;

	private Transform thisTransform;

	private Touch touch;

	private string currentMode;

	private _playerControl_Script playerControlScript;

	private bool isAnimatingUp;

	private bool isAnimatingAway;

	private bool isAnimatingHighlight;

	private Vector3 originalScale;

	private Vector3 originalHighlightScale;

	private float startTime;

	private float animationLength;

	private Vector3 rightPosition;

	private Vector3 leftPosition;

	public powerupButton_Behavior()
	{
		animationLength = 0.2f;
		// Positions 0.89 and 0.11 mirror each other across the horizontal center. Start picks one
		// from the right_handed preference.
		rightPosition = new Vector3(0.89f, -0.04f, 1000f);
		leftPosition = new Vector3(0.11f, -0.04f, 1000f);
	}

	public virtual void Awake()
	{
		thisGUITexture = this.GetComponent<GUITexture>();
		thisTransform = this.transform;
		originalScale = thisTransform.localScale;
	}

	public virtual void Start()
	{
		highlightGUITexture = (GUITexture)highlightGUI.GetComponent("GUITexture");
		highlightGUITransform = (Transform)highlightGUI.GetComponent("Transform");
		originalHighlightScale = highlightGUITransform.localScale;
		highlightGUITexture.enabled = false;
		thisGUITexture.enabled = false;
		currentMode = string.Empty;
		GameObject tempPlayer = GameObject.FindWithTag("Player");
		playerControlScript = (_playerControl_Script)tempPlayer.GetComponent("_playerControl_Script");
		if (PlayerPrefs.GetInt("right_handed") > 0)
		{
			this.transform.localPosition = rightPosition;
		}
		else
		{
			this.transform.localPosition = leftPosition;
		}
	}

	public virtual void Update()
	{
		// Input is ignored while the button is hidden or while time is stopped at timeScale 0.
		if (thisGUITexture.enabled && Time.timeScale != 0)
		{
			// Touches take priority, and mouse and keyboard are checked only when no touch exists.
			// Because && binds tighter than ||, Space fires wherever the pointer is, while a mouse
			// click must hit the texture.
			if (Input.touchCount > 0)
			{
				touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began && thisGUITexture.HitTest(touch.position))
				{
					DoButtonAction();
				}
			}
			else if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0) && thisGUITexture.HitTest(Input.mousePosition))
			{
				DoButtonAction();
			}
		}
		if (isAnimatingUp)
		{
			// The pop-in grows from zero to 1.5x while fading in over 0.2 s, shrinks back to 1x
			// over the next 0.1 s, and snaps to the original scale and full alpha at 0.3 s.
			if (Time.time - startTime < animationLength)
			{
				thisTransform.localScale = Vector3.Lerp(Vector3.zero, originalScale * 1.5f, (Time.time - startTime) / animationLength);
				float tempAlpha = Mathf.Lerp(0f, 1f, (Time.time - startTime) / animationLength);
				Color tempColor = thisGUITexture.color;
				tempColor.a = tempAlpha;
				thisGUITexture.color = tempColor;
			}
			else if (Time.time - startTime < animationLength * 1.5f)
			{
				thisTransform.localScale = Vector3.Lerp(originalScale * 1.5f, originalScale, (Time.time - startTime - animationLength) / (0.5f * animationLength));
			}
			else
			{
				isAnimatingUp = false;
				thisTransform.localScale = originalScale;
				int tempAlpha = 1;
				Color tempColor = thisGUITexture.color;
				tempColor.a = tempAlpha;
				thisGUITexture.color = tempColor;
			}
		}
		if (isAnimatingAway)
		{
			float tempAlpha;
			Color tempColor;
			thisTransform.localScale = Vector3.Lerp(originalScale, originalScale * 1.5f, (Time.time - startTime) / animationLength);
			tempAlpha = Mathf.Lerp(1f, 0f, (Time.time - startTime) / animationLength);
			tempColor = thisGUITexture.color;
			tempColor.a = tempAlpha;
			thisGUITexture.color = tempColor;
			// After the fade, the texture is cleared to nullTexture and the button is hidden,
			// which also stops input handling.
			if (Time.time - startTime > animationLength)
			{
				isAnimatingAway = false;
				thisGUITexture.texture = nullTexture;
				thisGUITexture.enabled = false;
			}
		}
		if (isAnimatingHighlight)
		{
			float tempAlpha;
			Color tempColor;
			// The highlight copy grows to 1.5x and fades from full to zero over 0.2 s, sharing
			// startTime with the other animations.
			highlightGUITexture.enabled = true;
			highlightGUITransform.localScale = Vector3.Lerp(originalHighlightScale, originalHighlightScale * 1.5f, (Time.time - startTime) / animationLength);
			tempAlpha = Mathf.Lerp(1f, 0f, (Time.time - startTime) / animationLength);
			tempColor = highlightGUITexture.color;
			tempColor.a = tempAlpha;
			highlightGUITexture.color = tempColor;
			if (Time.time - startTime > animationLength)
			{
				isAnimatingHighlight = false;
				highlightGUITexture.enabled = false;
			}
		}
	}

	public virtual void DoButtonAction()
	{
		// An empty mode means nothing is stored, so a press does nothing. Clearing through SetMode
		// then starts the fade-out branch.
		if (currentMode != string.Empty)
		{
			playerControlScript.EnterSpecialMode(currentMode);
			SetMode(string.Empty);
		}
	}

	public virtual void SetMode(string modeName)
	{
		// A fade-out still running would hide the new power-up when it ends.
		isAnimatingAway = false;
		if (modeName == "BLUESHIELD")
		{
			// Setting the same mode again starts no animation or sound; it only reapplies the
			// texture and keeps the button visible.
			if (currentMode == string.Empty)
			{
				isAnimatingUp = true;
				startTime = Time.time;
			}
			else if (currentMode != modeName)
			{
				isAnimatingHighlight = true;
				startTime = Time.time;
			}
			currentMode = "BLUESHIELD";
			thisGUITexture.texture = blueTexture;
			thisGUITexture.enabled = true;
		}
		else if (modeName == "REDSHIELD")
		{
			if (currentMode == string.Empty)
			{
				isAnimatingUp = true;
				startTime = Time.time;
			}
			else if (currentMode != modeName)
			{
				isAnimatingHighlight = true;
				startTime = Time.time;
			}
			currentMode = "REDSHIELD";
			thisGUITexture.texture = redTexture;
			thisGUITexture.enabled = true;
		}
		else if (modeName == "INVINCIBLE")
		{
			if (currentMode == string.Empty)
			{
				isAnimatingUp = true;
				startTime = Time.time;
			}
			else if (currentMode != modeName)
			{
				isAnimatingHighlight = true;
				startTime = Time.time;
			}
			currentMode = "INVINCIBLE";
			thisGUITexture.texture = invincibleTexture;
			thisGUITexture.enabled = true;
		}
		else if (modeName == "LIGHTNING")
		{
			if (currentMode == string.Empty)
			{
				isAnimatingUp = true;
				startTime = Time.time;
			}
			else if (currentMode != modeName)
			{
				isAnimatingHighlight = true;
				startTime = Time.time;
			}
			currentMode = "LIGHTNING";
			thisGUITexture.texture = lightningTexture;
			thisGUITexture.enabled = true;
		}
		else
		{
			// Any name not listed above, including the empty string, clears the stored mode and
			// fades the button out.
			isAnimatingAway = true;
			startTime = Time.time;
			currentMode = string.Empty;
		}
		// The pop-in plays the clip from its start, while the highlight plays it from 0.1 s in.
		if (isAnimatingUp)
		{
			audioSource.time = 0f;
			audioSource.Play();
		}
		else if (isAnimatingHighlight)
		{
			audioSource.time = 0.1f;
			audioSource.Play();
		}
		// The highlight copy always mirrors the current texture, so a pulse shows the newly set
		// icon.
		highlightGUITexture.texture = thisGUITexture.texture;
	}

	public virtual string GetMode()
	{
		return currentMode;
	}
}
