/// <summary>
/// Shows a two-state toggle on a GUITexture, swapping between onTexture and offTexture and
/// reporting each new value to a target object. Input handling and the slide between
/// defaultPosition and hiddenPosition follow the same steps as EvButton: a press darkens the
/// texture, a release over it calls DoButtonAction, and a finished AnimateIn restores clicking
/// through EnableClicking. Awake applies the inspector value through SetValue, so the texture
/// matches switchValue before the first frame.
/// </summary>
[System.Serializable]
public class EvSwitch : UnityEngine.MonoBehaviour
{
    public UnityEngine.Texture onTexture;
    public UnityEngine.Texture offTexture;
    public bool switchValue;
    private UnityEngine.GUITexture thisGUITexture;
    public UnityEngine.GameObject gameObjectToNotify;
    public string functionToCall;
    private bool isClickable;
    private bool isButtonDown;
    private int i;
    private UnityEngine.Touch touch;
    private UnityEngine.Color overColor = new UnityEngine.Color(35.0F / 100.0F, 35.0F / 100.0F, 35.0F / 100.0F, 1);
    private UnityEngine.Color defaultColor = new UnityEngine.Color(50.0F / 100.0F, 50.0F / 100.0F, 50.0F / 100.0F,
        50.0F / 100.0F);
    public UnityEngine.Vector3 hiddenPosition;
    private UnityEngine.Vector3 animationStartPosition;
    private UnityEngine.Vector3 animationEndPosition;
    private UnityEngine.Vector3 defaultPosition;
    private float animationLength = 0.25F;
    private float startTime;
    private bool isAnimatingIn;
    private bool isAnimatingOut;
    private float animationDelay;

    public virtual void Awake()
    {
        thisGUITexture = GetComponent<UnityEngine.GUITexture>();
        defaultPosition = transform.localPosition;
        animationDelay = 0;

        isClickable = true;
        isButtonDown = false;
        isAnimatingIn = false;
        isAnimatingOut = false;

        // Applies the inspector value without notifying anyone, since SetValue sends no message.
        SetValue(switchValue);
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Only isClickable gates input here; the texture's enabled flag is not checked, so Disable
        // relies on also clearing isClickable.
        if (isClickable)
        {
            if (UnityEngine.Input.touchCount > 0)
                for (i = 0; i < UnityEngine.Input.touchCount; ++i)
                {
                    touch = UnityEngine.Input.GetTouch(i);

                    if (touch.phase == UnityEngine.TouchPhase.Began)
                        if (thisGUITexture.HitTest(touch.position))
                            SetStateDown();

                    if (isButtonDown)
                        if (touch.phase == UnityEngine.TouchPhase.Moved)
                            if (!thisGUITexture.HitTest(touch.position))
                                SetStateUp();

                    if (isButtonDown)
                        if (touch.phase == UnityEngine.TouchPhase.Ended)
                            if (!thisGUITexture.HitTest(touch.position))
                                SetStateUp();

                    // Toggling happens only when a touch ends over the texture while still
                    // pressed; a touch that moved off earlier has already cleared isButtonDown.
                    if (isButtonDown)
                        if (touch.phase == UnityEngine.TouchPhase.Ended)
                            if (thisGUITexture.HitTest(touch.position))
                            {
                                SetStateUp();
                                DoButtonAction();
                            }
                }

            if (UnityEngine.Input.GetMouseButtonDown(0))
                if (thisGUITexture.HitTest(UnityEngine.Input.mousePosition))
                    SetStateDown();

            if (isButtonDown)
                if (UnityEngine.Input.GetMouseButton(0))
                    if (!thisGUITexture.HitTest(UnityEngine.Input.mousePosition))
                        SetStateUp();

            if (isButtonDown)
                if (UnityEngine.Input.GetMouseButtonUp(0))
                    if (!thisGUITexture.HitTest(UnityEngine.Input.mousePosition))
                        SetStateUp();

            // A mouse release over the texture toggles once; the earlier checks have already
            // cleared the press if the release was elsewhere.
            if (isButtonDown)
                if (UnityEngine.Input.GetMouseButtonUp(0))
                    if (thisGUITexture.HitTest(UnityEngine.Input.mousePosition))
                    {
                        SetStateUp();
                        DoButtonAction();
                    }
        }

        if (isAnimatingIn || isAnimatingOut)
        {
            // The factor is clamped to 0..1, so the switch waits at the start during the delay;
            // with a 0.1 s delay it is halfway at 0.225 s.
            transform.localPosition = UnityEngine.Vector3.Lerp(animationStartPosition, animationEndPosition,
                (UnityEngine.Time.realtimeSinceStartup - startTime - animationDelay) / animationLength);

            if (UnityEngine.Time.realtimeSinceStartup - startTime - animationDelay > animationLength)
            {
                transform.localPosition = animationEndPosition;

                if (isAnimatingIn)
                    EnableClicking();

                isAnimatingIn = false;
                isAnimatingOut = false;
            }
        }
    }

    public virtual void SetStateDown()
    {
        isButtonDown = true;
        thisGUITexture.color = overColor;
    }

    public virtual void SetStateUp()
    {
        isButtonDown = false;
        thisGUITexture.color = defaultColor;
    }

    public virtual void DoButtonAction()
    {
        // The value flips before sending, so the receiver gets the new state: a switch at false
        // shows onTexture and sends true.
        SetValue(!switchValue);

        // DontRequireReceiver keeps a missing method from raising an error.
        if (gameObjectToNotify)
            gameObjectToNotify.SendMessage(functionToCall, switchValue,
                UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public virtual void SetValue(bool newValue)
    {
        // Only stores and redraws; callers that need the target informed must go through
        // DoButtonAction.
        switchValue = newValue;

        if (switchValue)
            thisGUITexture.texture = onTexture;
        else
            thisGUITexture.texture = offTexture;
    }

    public virtual void Hide()
    {
        DisableClicking();

        isAnimatingOut = true;
        isAnimatingIn = false;

        animationStartPosition = defaultPosition;
        animationEndPosition = hiddenPosition;

        startTime = UnityEngine.Time.realtimeSinceStartup;
        animationDelay = 0;
    }

    public virtual void Hide(float newDelay)
    {
        Hide();
        // Hide zeroes the delay, so the new one is applied after it.
        animationDelay = newDelay;
    }

    public virtual void AnimateIn(float newDelay)
    {
        isAnimatingOut = false;
        isAnimatingIn = true;

        animationStartPosition = hiddenPosition;
        animationEndPosition = defaultPosition;

        startTime = UnityEngine.Time.realtimeSinceStartup;
        animationDelay = newDelay;
    }

    public virtual void Disable()
    {
        isClickable = false;
        thisGUITexture.enabled = false;
    }

    public virtual void Enable()
    {
        isClickable = true;
        thisGUITexture.enabled = true;
    }

    public virtual void DisableClicking() => isClickable = false;

    /// <summary>
    /// Has no effect while the texture is disabled, so Enable is needed to bring back a switch
    /// removed by Disable.
    /// </summary>
    public virtual void EnableClicking()
    {
        if (thisGUITexture.enabled)
            isClickable = true;
    }

    public virtual bool IsClickingEnabled() => isClickable;

    public virtual bool GetValue() => switchValue;
}
