/*
 * Update drives one animation at a time from startTime and delay, and compares the component's
 * enabled flag with lastFrameWasEnabled to detect off-to-on and on-to-off changes. PopOn,
 * animateOnLoad and an off-to-on change all start the animation the same way, by resetting
 * startTime and setting isAnimating. When a GUIText and a GUITexture are both present, only the
 * GUIText is faded and watched.
 */
using UnityEngine;

/*
The PopOn() function is called to animate the object on.  The object needs a
GUITexture or GUIText component.  Depending on popUpOrFade it either fades in
or pops on.  Enabling the GUITexture or GUIText component animates the object
as well; disabling it stops the animation.
*/
[System.Serializable]
public class guiPopOnBehavior : MonoBehaviour
{
	/// <summary>
	/// delay is subtracted from elapsed time, so the lerp t stays negative, and Mathf.Lerp clamps
	/// it to 0, until the delay has passed.
	/// </summary>
	public float delay;
	public float animationLength = 0.2f;
	public popUpValues popUpOrFade;
	
	private float startTime;
	private bool isAnimating;
	
	private Transform thisTransform;
	
	private GUITexture thisGUITexture;
	private GUIText thisGUIText;
	
	private Vector3 originalScale;
	
	private bool lastFrameWasEnabled;
	public bool animateOnLoad;

    public virtual void Start()
    {
        isAnimating = false;
        thisTransform = transform;
        originalScale = thisTransform.localScale;
        thisGUITexture = (GUITexture)GetComponent(typeof(GUITexture));
        thisGUIText = (GUIText)GetComponent(typeof(GUIText));

        if (!thisGUITexture && !thisGUIText)
            Debug.Log("The GameObject the PopUp Script is attached to doesn't have a GUITexture or GUIText component!  You need to fix this.");

        lastFrameWasEnabled = false;

        // Setting lastFrameWasEnabled here keeps the first Update's enable check from restarting
        // the clock; without animateOnLoad, an already-enabled component still starts animating
        // through that check on the first Update.
        if (animateOnLoad == true)
        {
            startTime = Time.time;
            isAnimating = true;
            lastFrameWasEnabled = true;
        }
    }

    public virtual void Update()
    {
        if (isAnimating == true) //if we're set to animate
        {
            if (popUpOrFade == popUpValues.FadeIn)
            {
                if (thisGUIText)
                {
                    // Example: delay 0.5 and length 0.2 leave alpha at 0 until 0.5 s, reach 0.5 at
                    // 0.6 s and snap to 1 after 0.7 s; the fade always ends at alpha 1, not at the
                    // alpha set in the scene.
                    float newAlpha = Mathf.Lerp(0f, 1f, ((Time.time - startTime - delay) / animationLength));
                    Color thisColor = thisGUIText.material.color;
                    thisColor.a = newAlpha;
                    thisGUIText.material.color = thisColor;
                }
                else
                {
                    float newAlpha = Mathf.Lerp(0f, 1f, ((Time.time - startTime - delay) / animationLength));
                    Color thisColor = thisGUITexture.color;
                    thisColor.a = newAlpha;
                    thisGUITexture.color = thisColor;
                }

                if (Time.time - startTime - delay > animationLength)
                {
                    isAnimating = false;
                    if (thisGUIText)
                    {
                        Color thisColor = thisGUIText.material.color;
                        thisColor.a = 1f;
                        thisGUIText.material.color = thisColor;
                    }
                    else
                    {
                        Color thisColor = thisGUITexture.color;
                        thisColor.a = 1f;
                        thisGUITexture.color = thisColor;
                    }
                }
            }
            else
            {
                //we animate on a "large pop" animation curve.
                if (Time.time - startTime - delay < animationLength)
                    thisTransform.localScale = Vector3.Lerp(Vector3.zero, (originalScale * 1.5f), 
                                                            ((Time.time - startTime - delay) / animationLength));
                else if (Time.time - startTime - delay < animationLength * 1.5f)
                    thisTransform.localScale = Vector3.Lerp((originalScale * 1.5f), originalScale, 
                                                            ((Time.time - startTime - delay - animationLength) / (0.5f * animationLength)));

                // During the delay the first scale branch lerps with t clamped to 0, holding the
                // scale at zero; the overshoot takes animationLength and the settle half of it,
                // after which the scale is snapped to the original.
                if (Time.time - startTime - delay > animationLength * 1.5f)
                {
                    isAnimating = false;
                    thisTransform.localScale = originalScale;
                }
            }
        }

        if (thisGUIText) //checking the GUIText status
        {
            if (thisGUIText.enabled && lastFrameWasEnabled == false)
            {
                startTime = Time.time;
                isAnimating = true;
                lastFrameWasEnabled = true;
            }

            if (lastFrameWasEnabled == true && !thisGUIText.enabled)
            {
                // Disabling stops the animation where it is, leaving the alpha or scale at its
                // partial value.
                isAnimating = false;
                lastFrameWasEnabled = false;
            }
        }
        else //checking the GUITexture status
        {
            if (thisGUITexture.enabled && lastFrameWasEnabled == false)
            {
                startTime = Time.time;
                isAnimating = true;
                lastFrameWasEnabled = true;
            }

            if (lastFrameWasEnabled == true && !thisGUITexture.enabled)
            {
                isAnimating = false;
                lastFrameWasEnabled = false;
            }
        }
    }

    /// <summary>
    /// Unlike the enable check, this leaves lastFrameWasEnabled alone, so it can replay the
    /// animation on an object that stays enabled.
    /// </summary>
    public virtual void PopOn()
    {
        startTime = Time.time;
        isAnimating = true;
    }
}
