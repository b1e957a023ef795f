/*
 * Animates a modal popup on and off screen. Awake shrinks the popup and makes its text,
 * background, okay button and dimming layer fully transparent, then each Update pops the popup in
 * while fading those four elements up to the alphas they had in the scene. ClosePopup restarts the
 * clock and switches Update to the reverse fade and shrink, after which EndPopup sends
 * InfoPopupClosed to the notify target and destroys the popup's GameObject. Timing uses
 * Time.realtimeSinceStartup, so the animation runs even while Time.timeScale is zero.
 */
using System;
using UnityEngine;

[Serializable]
public class InfoPopup : MonoBehaviour
{
    public GUITexture popupBackground;
    /// <summary>
    /// Each StartAlpha field holds the alpha the element had before Awake zeroed it; the fade-in
    /// ends at it and the fade-out starts from it.
    /// </summary>
    private float popupBackgroundStartAlpha;

    public GUIText popupGUIText;
    private float popupGUITextStartAlpha;

    public GUITexture okayButton;
    private float okayButtonStartAlpha;

    public GUITexture blackBackgroundGUI;
    private float blackBackgroundStartAlpha;

    public GameObject objectToNotifyWhenClosed;

    /// <summary>
    /// Both flags can be true at once if ClosePopup is called during the pop-in; Update runs the
    /// fade-out block after the fade-in block, so the fade-out values win that frame.
    /// </summary>
    private bool isAnimatingIn;
    private bool isAnimatingOut;
    private float startTime;
    private float animationLength = 0.2f;
    private Vector3 originalScale;
    public Transform popupTransform;
    private Touch touch;

    /// <summary>
    /// Viewport coordinates put the popup at screen centre, and the large z orders it in front of
    /// GUI elements with a smaller z.
    /// </summary>
    private Vector3 startPosition = new Vector3(0.5f, 0.5f, 99999f);

    public virtual void Awake()
    {
        // The scale is read before it is zeroed so the pop-in can lerp back to it; the popup stays
        // invisible at zero scale until the first Update.
        originalScale = popupTransform.localScale;
        popupTransform.localScale = Vector3.zero;
        this.transform.position = startPosition;

        // Alphas must be captured before they are set to zero below, or both fades would have zero
        // as their target.
        popupBackgroundStartAlpha = popupBackground.color.a;
        popupGUITextStartAlpha = popupGUIText.material.color.a;
        okayButtonStartAlpha = okayButton.color.a;
        blackBackgroundStartAlpha = blackBackgroundGUI.color.a;

        Color popupGUITextColor = popupGUIText.material.color;
        popupGUITextColor.a = 0f;
        popupGUIText.material.color = popupGUITextColor;

        Color popupBackgroundColor = popupBackground.color;
        popupBackgroundColor.a = 0f;
        popupBackground.color = popupBackgroundColor;

        Color okayButtonColor = okayButton.color;
        okayButtonColor.a = 0f;
        okayButton.color = okayButtonColor;

        Color blackBackgroundColor = blackBackgroundGUI.color;
        blackBackgroundColor.a = 0f;
        blackBackgroundGUI.color = blackBackgroundColor;

        startTime = Time.realtimeSinceStartup;
        isAnimatingIn = true;
        isAnimatingOut = false;
    }

    public virtual void Update() 
    {
        // The pop-in has two phases: from 0 to animationLength the scale goes from 0.65 to 1.1
        // times the original, then over the next half length it settles from 1.1 back to 1.0; with
        // 0.2 s, at 0.25 s the second phase t is (0.25 - 0.2) / 0.1 = 0.5, giving 1.05 times the
        // original.
        if (isAnimatingIn)
        {
            // PopIn
            if (Time.realtimeSinceStartup - startTime < animationLength)
                popupTransform.localScale = Vector3.Lerp((originalScale * 0.65f), (originalScale * 1.1f), 
                                                            ((Time.realtimeSinceStartup - startTime) / animationLength));
            else if (Time.realtimeSinceStartup - startTime < animationLength * 1.5f)
                popupTransform.localScale = Vector3.Lerp((originalScale * 1.1f), originalScale, 
                                                            ((Time.realtimeSinceStartup - startTime - animationLength) / (0.5f * animationLength)));

            // FadeIn - Text
            float newAlpha = Mathf.Lerp(0f, popupGUITextStartAlpha, ((Time.realtimeSinceStartup - startTime) / animationLength));
            // Mathf.Lerp clamps t to 1, so the alphas reach their stored values at animationLength
            // and hold there while the scale finishes its overshoot.
            Color thisColor1 = popupGUIText.material.color;
            thisColor1.a = newAlpha;
            popupGUIText.material.color = thisColor1;

            // FadeIn - Popup
            newAlpha = Mathf.Lerp(0f, popupBackgroundStartAlpha, ((Time.realtimeSinceStartup - startTime) / animationLength));
            Color thisColor3 = popupBackground.color;
            thisColor3.a = newAlpha;
            popupBackground.color = thisColor3;

            // FadeIn - GUI Button
            newAlpha = Mathf.Lerp(0f, okayButtonStartAlpha, ((Time.realtimeSinceStartup - startTime) / animationLength));
            Color thisColor5 = okayButton.color;
            thisColor5.a = newAlpha;
            okayButton.color = thisColor5;

            // FadeIn - Dim Background
            newAlpha = Mathf.Lerp(0f, blackBackgroundStartAlpha, ((Time.realtimeSinceStartup - startTime) / animationLength));
            Color thisColor7 = blackBackgroundGUI.color;
            thisColor7.a = newAlpha;
            blackBackgroundGUI.color = thisColor7;

            // After 1.5 x animationLength (0.3 s by default) every value is snapped to its exact
            // target, since the last frame inside the window can stop short of t = 1.
            if (Time.realtimeSinceStartup - startTime > (animationLength * 1.5f))
            {
                isAnimatingIn = false;

                popupTransform.localScale = originalScale;

                Color thisColor2 = popupGUIText.material.color;
                thisColor2.a = popupGUITextStartAlpha;
                popupGUIText.material.color = thisColor2;

                Color thisColor4 = popupBackground.color;
                thisColor4.a = popupBackgroundStartAlpha;
                popupBackground.color = thisColor4;

                Color thisColor6 = okayButton.color;
                thisColor6.a = okayButtonStartAlpha;
                okayButton.color = thisColor6;

                Color thisColor8 = blackBackgroundGUI.color;
                thisColor8.a = blackBackgroundStartAlpha;
                blackBackgroundGUI.color = thisColor8;
            }
        }

        // The fade-out is a single phase of animationLength: alphas go from stored to zero while
        // the scale shrinks to 0.75 of the original at the same rate.
        if (isAnimatingOut == true)
        {
            // FadeOut - Text
            float newAlpha = Mathf.Lerp(popupGUITextStartAlpha, 0f, ((Time.realtimeSinceStartup - startTime) / animationLength));
            Color thisColor1 = popupGUIText.material.color;
            thisColor1.a = newAlpha;
            popupGUIText.material.color = thisColor1;

            // FadeOut - Popup
            newAlpha = Mathf.Lerp(popupBackgroundStartAlpha, 0f, ((Time.realtimeSinceStartup - startTime) / animationLength));
            Color thisColor4 = popupBackground.color;
            thisColor4.a = newAlpha;
            popupBackground.color = thisColor4;

            // FadeOut - GUI Button
            newAlpha = Mathf.Lerp(okayButtonStartAlpha, 0f, ((Time.realtimeSinceStartup - startTime) / animationLength));
            Color thisColor5 = okayButton.color;
            thisColor5.a = newAlpha;
            okayButton.color = thisColor5;

            // FadeOut - Dim Background 
            newAlpha = Mathf.Lerp(blackBackgroundStartAlpha, 0f, ((Time.realtimeSinceStartup - startTime) / animationLength));
            Color thisColor8 = blackBackgroundGUI.color;
            thisColor8.a = newAlpha;
            blackBackgroundGUI.color = thisColor8;

            //PopOut
            popupTransform.localScale = Vector3.Lerp(originalScale, (originalScale * 0.75f), 
                                                        ((Time.realtimeSinceStartup - startTime) / animationLength));

            if (Time.realtimeSinceStartup - startTime > animationLength)
                EndPopup();
        }
    }

    public virtual void SetText(string newText)
    {
		//setting the GUIText to the new string
        popupGUIText.text = newText;
    }

    public virtual void SetObjectToNotify(GameObject obj)
    {
        objectToNotifyWhenClosed = obj;
    }

    public virtual void ClosePopup()
    {
        // Restarting the clock makes the fade-out begin from the full stored alphas, however far
        // the pop-in had got.
        isAnimatingOut = true;
        startTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Expects objectToNotifyWhenClosed to be assigned, in the inspector or through
    /// SetObjectToNotify; DontRequireReceiver means the target needs no InfoPopupClosed method.
    /// </summary>
    public virtual void EndPopup()
    {
        isAnimatingOut = false;

		//telling the instantiating GameObject that the popup is closed.
        objectToNotifyWhenClosed.SendMessage("InfoPopupClosed", SendMessageOptions.DontRequireReceiver);
        
		//destroying it.
        Destroy(this.gameObject);
    }
}
