/// <summary>
/// Shows and hides a popup by scaling its parent transform with a small overshoot while fading a
/// vignette, texts and textures, and gates the clicking of child EvButton and EvSwitch components.
/// Start parks the popup off screen at zero scale, records every renderer's alpha and hides
/// everything; Activate and Deactivate then set a start time and a direction flag that Update plays
/// out frame by frame. The stored alpha arrays are parallel to allGUITexts and allGUITextures by
/// index, so those arrays must keep their length after Start. Timing uses real time, so the
/// animation plays while Time.timeScale is zero.
/// </summary>
[System.Serializable]
public class EvPopupWindow : UnityEngine.MonoBehaviour
{
    public EvButton[] buttons;
    public EvSwitch[] switches;
    public UnityEngine.GUIText[] allGUITexts;
    public UnityEngine.GUITexture[] allGUITextures;
    private float[] allGUITextsOriginalAlpha;
    private float[] allGUITexturesOriginalAlpha;
    public UnityEngine.GUITexture vignetteBackgroundGUITexture;
    private float vignetteBackgroundStartAlpha;
    public UnityEngine.Transform popupParentTransform;
    private UnityEngine.Vector3 originalScale;
    private UnityEngine.Vector3 originalPosition;
    /// <summary>
    /// Off-screen spot used while closed; together with zero scale it keeps the closed popup out of
    /// view.
    /// </summary>
    private UnityEngine.Vector3 hidingPosition = new UnityEngine.Vector3(-100, -100F, 0);
    private int i;
    private float startTime;
    private bool isAnimatingIn;
    private bool isAnimatingOut;
    /// <summary>
    /// Base duration in seconds; both animations run for 1.5 times this, 0.3 s in total.
    /// </summary>
    private float animationLength = 0.2F;
    private bool isPopupActive;

    public virtual void Start()
    {
        // Start expects popupParentTransform, vignetteBackgroundGUITexture and every array to be
        // assigned; empty arrays are accepted.
        originalPosition = popupParentTransform.position;
        popupParentTransform.position = hidingPosition;
        originalScale = popupParentTransform.localScale;
        popupParentTransform.localScale = UnityEngine.Vector3.zero;

        isAnimatingIn = false;
        isAnimatingOut = false;
        isPopupActive = false;

        allGUITextsOriginalAlpha = new float[allGUITexts.Length];
        allGUITexturesOriginalAlpha = new float[allGUITextures.Length];

        vignetteBackgroundStartAlpha = vignetteBackgroundGUITexture.color.a;
        vignetteBackgroundGUITexture.enabled = false;

        // Children start unclickable so nothing responds while the popup is closed; Activate turns
        // them back on.
        for (i = 0; i < buttons.Length; ++i)
            buttons[i].DisableClicking();

        for (i = 0; i < switches.Length; ++i)
            switches[i].DisableClicking();

        for (i = 0; i < allGUITexts.Length; ++i)
        {
            // GUIText alpha is read from its material colour while GUITexture alpha comes from its
            // own colour, hence the separate arrays and loops.
            allGUITextsOriginalAlpha[i] = allGUITexts[i].material.color.a;
            allGUITexts[i].enabled = false;
        }

        for (i = 0; i < allGUITextures.Length; ++i)
        {
            allGUITexturesOriginalAlpha[i] = allGUITextures[i].color.a;
            allGUITextures[i].enabled = false;
        }
    }

    public virtual void Update()
    {
        if (isAnimatingIn)
        {
            // Scale overshoots and settles: from 0.65x to 1.1x over the first 0.2 s, then back to
            // 1x over the next 0.1 s; at 0.25 s the factor is (0.25 - 0.2) / 0.1 = 0.5, giving
            // 1.05x.
            if (UnityEngine.Time.realtimeSinceStartup - startTime < animationLength)
                popupParentTransform.localScale = UnityEngine.Vector3.Lerp(originalScale * 0.65F, originalScale * 1.1F,
                    (UnityEngine.Time.realtimeSinceStartup - startTime) / animationLength);
            else if (UnityEngine.Time.realtimeSinceStartup - startTime < animationLength * 1.5F)
                popupParentTransform.localScale = UnityEngine.Vector3.Lerp(originalScale * 1.1F, originalScale,
                    (UnityEngine.Time.realtimeSinceStartup - startTime - animationLength) / (0.5F * animationLength));

            var color = vignetteBackgroundGUITexture.color;
            // Alpha rises from zero to the recorded value over 0.2 s; Mathf.Lerp clamps, so it
            // holds there for the remaining 0.1 s.
            color.a = UnityEngine.Mathf.Lerp(0, vignetteBackgroundStartAlpha,
                (UnityEngine.Time.realtimeSinceStartup - startTime) / animationLength);
            vignetteBackgroundGUITexture.color = color;

            for (i = 0; i < allGUITexts.Length; ++i)
            {
                var textColor = allGUITexts[i].material.color;
                textColor.a = UnityEngine.Mathf.Lerp(0, allGUITextsOriginalAlpha[i],
                    (UnityEngine.Time.realtimeSinceStartup - startTime) / animationLength);
                allGUITexts[i].material.color = textColor;
            }

            for (i = 0; i < allGUITextures.Length; ++i)
            {
                var textureColor = allGUITextures[i].color;
                textureColor.a = UnityEngine.Mathf.Lerp(0, allGUITexturesOriginalAlpha[i],
                    (UnityEngine.Time.realtimeSinceStartup - startTime) / animationLength);
                allGUITextures[i].color = textureColor;
            }

            // Past 0.3 s neither scale branch runs, so the exact final scale and alphas are
            // written here in case the last interpolated frame stopped short of them.
            if (UnityEngine.Time.realtimeSinceStartup - startTime > animationLength * 1.5F)
            {
                isAnimatingIn = false;
                popupParentTransform.localScale = originalScale;

                var vignetteColor = vignetteBackgroundGUITexture.color;
                vignetteColor.a = vignetteBackgroundStartAlpha;
                vignetteBackgroundGUITexture.color = vignetteColor;

                for (i = 0; i < allGUITexts.Length; ++i)
                {
                    var textColor = allGUITexts[i].material.color;
                    textColor.a = allGUITextsOriginalAlpha[i];
                    allGUITexts[i].material.color = textColor;
                }

                for (i = 0; i < allGUITextures.Length; ++i)
                {
                    var textureColor = allGUITextures[i].color;
                    textureColor.a = allGUITexturesOriginalAlpha[i];
                    allGUITextures[i].color = textureColor;
                }
            }
        }
        else if (isAnimatingOut)
        {
            var vignetteColor = vignetteBackgroundGUITexture.color;
            // The vignette fades out over 0.2 s starting at once, from its stored alpha rather
            // than its current one.
            vignetteColor.a = UnityEngine.Mathf.Lerp(vignetteBackgroundStartAlpha, 0,
                (UnityEngine.Time.realtimeSinceStartup - startTime) / animationLength);
            vignetteBackgroundGUITexture.color = vignetteColor;

            for (i = 0; i < allGUITexts.Length; ++i)
            {
                var textColor = allGUITexts[i].material.color;
                // Texts and textures wait 0.1 s and then fade over 0.2 s, ending at 0.3 s; at 0.2
                // s the factor is (0.2 - 0.1) / 0.2 = 0.5, half the stored alpha.
                textColor.a = UnityEngine.Mathf.Lerp(allGUITextsOriginalAlpha[i], 0,
                    (UnityEngine.Time.realtimeSinceStartup - startTime - animationLength * 0.5F) / animationLength);
                allGUITexts[i].material.color = textColor;
            }

            for (i = 0; i < allGUITextures.Length; ++i)
            {
                var textureColor = allGUITextures[i].color;
                textureColor.a = UnityEngine.Mathf.Lerp(allGUITexturesOriginalAlpha[i], 0,
                    (UnityEngine.Time.realtimeSinceStartup - startTime - animationLength * 0.5F) / animationLength);
                allGUITextures[i].color = textureColor;
            }

            // Scale swells to 1.1x in the first 0.1 s, then shrinks to 0.65x by 0.3 s; at 0.2 s it
            // is halfway through the shrink, 0.875x.
            if (UnityEngine.Time.realtimeSinceStartup - startTime < 0.5F * animationLength)
                popupParentTransform.localScale = UnityEngine.Vector3.Lerp(originalScale, originalScale * 1.1F,
                    (UnityEngine.Time.realtimeSinceStartup - startTime) / (0.5F * animationLength));
            else if (UnityEngine.Time.realtimeSinceStartup - startTime < animationLength * 1.5F)
                popupParentTransform.localScale = UnityEngine.Vector3.Lerp(originalScale * 1.1F, originalScale * 0.65F,
                    (UnityEngine.Time.realtimeSinceStartup - startTime - animationLength * 0.5F) / animationLength);

            // After 0.3 s the popup is parked off screen at zero scale with its renderers
            // disabled, the same state Start set up.
            if (UnityEngine.Time.realtimeSinceStartup - startTime > animationLength * 1.5F)
            {
                popupParentTransform.position = hidingPosition;
                popupParentTransform.localScale = UnityEngine.Vector3.zero;
                isAnimatingOut = false;
                vignetteBackgroundGUITexture.enabled = false;

                for (i = 0; i < allGUITexts.Length; ++i)
                    allGUITexts[i].enabled = false;

                for (i = 0; i < allGUITextures.Length; ++i)
                    allGUITextures[i].enabled = false;
            }
        }
    }

    public virtual void Activate()
    {
        // IsActive reports true from this call on, through the whole opening animation.
        isPopupActive = true;
        startTime = UnityEngine.Time.realtimeSinceStartup;
        isAnimatingIn = true;
        isAnimatingOut = false;
        popupParentTransform.position = originalPosition;
        // Scale stays zero until the next Update, which jumps it to at least 0.65x.
        popupParentTransform.localScale = UnityEngine.Vector3.zero;

        // Every renderer starts fully transparent and enabled so Update can fade it in from zero.
        var color = vignetteBackgroundGUITexture.color;
        color.a = 0;
        vignetteBackgroundGUITexture.color = color;
        vignetteBackgroundGUITexture.enabled = true;

        for (i = 0; i < allGUITexts.Length; ++i)
        {
            var textColor = allGUITexts[i].material.color;
            textColor.a = 0;
            allGUITexts[i].material.color = textColor;

            allGUITexts[i].enabled = true;
        }

        for (i = 0; i < allGUITextures.Length; ++i)
        {
            var textureColor = allGUITextures[i].color;
            textureColor.a = 0;
            allGUITextures[i].color = textureColor;

            allGUITextures[i].enabled = true;
        }

        // Children become clickable as the opening starts, not when it ends; EnableClicking has no
        // effect on a child whose texture is disabled.
        for (i = 0; i < buttons.Length; ++i)
            buttons[i].EnableClicking();

        for (i = 0; i < switches.Length; ++i)
            switches[i].EnableClicking();
    }

    /// <summary>
    /// An opening animation in progress is cut short, and the closing animation starts at once.
    /// </summary>
    public virtual void Deactivate()
    {
        isPopupActive = false;
        startTime = UnityEngine.Time.realtimeSinceStartup;
        isAnimatingIn = false;
        isAnimatingOut = true;

        // Children stop reacting as soon as closing begins.
        for (i = 0; i < buttons.Length; ++i)
            buttons[i].DisableClicking();

        for (i = 0; i < switches.Length; ++i)
            switches[i].DisableClicking();
    }

    /// <summary>
    /// Reflects the last call to Activate or Deactivate, not whether an animation is still playing.
    /// </summary>
    public virtual bool IsActive() => isPopupActive;
}
