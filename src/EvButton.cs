/// <summary>
/// Drives a clickable GUITexture that reacts to touches and the left mouse button, darkening while
/// pressed and firing its action only on release over itself. Update first runs the press/release
/// state machine through SetStateDown, SetStateUp and DoButtonAction, then advances any slide
/// started by Hide or AnimateIn between defaultPosition and hiddenPosition. isClickable gates input
/// and is shared by the slide, Disable/Enable and the click path; a finished AnimateIn turns
/// clicking back on through EnableClicking, while Hide leaves it off. Awake must run before the
/// other methods, since it caches the texture and the resting position.
/// </summary>
[System.Serializable]
public class EvButton : UnityEngine.MonoBehaviour
{
    public UnityEngine.Texture defaultTexture;
    public UnityEngine.Texture overTexture;
    private UnityEngine.GUITexture thisGUITexture;
    public UnityEngine.GameObject gameObjectToNotify;
    public string functionToCall;
    public string parameterToPass;
    public bool isParameterABoolean;
    public bool parameterBoolean;
    public bool DisableButtonWhenClicked;
    private bool isClickable;
    private bool isButtonDown;
    private int i;
    private UnityEngine.Touch touch;
    private UnityEngine.GameObject overGUIGameObject;
    private UnityEngine.GUITexture overGUITexture;
    /// <summary>
    /// Pressed tint is a darker grey at full alpha, while defaultColor is a 0.5 grey at half alpha;
    /// SetStateDown and SetStateUp swap between the two.
    /// </summary>
    private UnityEngine.Color overColor = new UnityEngine.Color(35.0F / 100.0F, 35.0F / 100.0F, 35.0F / 100.0F, 1);
    private UnityEngine.Color defaultColor = new UnityEngine.Color(50.0F / 100.0F, 50.0F / 100.0F, 50.0F / 100.0F,
        50.0F / 100.0F);
    public UnityEngine.Vector3 hiddenPosition;
    private UnityEngine.Vector3 animationStartPosition;
    private UnityEngine.Vector3 animationEndPosition;
    private UnityEngine.Vector3 defaultPosition;
    /// <summary>
    /// Slide duration in seconds of real time, so the slide still runs when Time.timeScale is zero.
    /// </summary>
    private float animationLength = 0.25F;
    private float startTime;
    private bool isAnimatingIn;
    private bool isAnimatingOut;
    private float animationDelay;

    public virtual void Awake()
    {
        thisGUITexture = GetComponent<UnityEngine.GUITexture>();
        // Captured only here, so the resting position is whatever localPosition holds at Awake;
        // moving the object later does not change where AnimateIn returns it.
        defaultPosition = transform.localPosition;
        animationDelay = 0;

        isClickable = true;
        isButtonDown = false;
        isAnimatingIn = false;
        isAnimatingOut = false;

        if (!defaultTexture)
            defaultTexture = GetComponent<UnityEngine.GUITexture>().texture;

        if (!overTexture)
            overTexture = GetComponent<UnityEngine.GUITexture>().texture;
    }

    public virtual void Update()
    {
        // A button whose texture is disabled, for example after Disable, ignores input even if
        // isClickable is still set.
        if (isClickable && GetComponent<UnityEngine.GUITexture>().enabled)
        {
            if (UnityEngine.Input.touchCount > 0)
                for (i = 0; i < UnityEngine.Input.touchCount; ++i)
                {
                    touch = UnityEngine.Input.GetTouch(i);

                    if (touch.phase == UnityEngine.TouchPhase.Began)
                        if (thisGUITexture.HitTest(touch.position))
                            SetStateDown();

                    // Sliding off the texture cancels the press, so a later release over it will
                    // not fire the action.
                    if (isButtonDown)
                        if (touch.phase == UnityEngine.TouchPhase.Moved)
                            if (!thisGUITexture.HitTest(touch.position))
                                SetStateUp();

                    if (isButtonDown)
                        if (touch.phase == UnityEngine.TouchPhase.Ended)
                            if (!thisGUITexture.HitTest(touch.position))
                                SetStateUp();

                    // The action fires only when a touch ends over the texture while the press is
                    // still held; the state is reset first, so the tint returns to normal even if
                    // the action disables the button.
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

            // Dragging the held mouse off the texture cancels the press, just as a moved touch
            // does.
            if (isButtonDown)
                if (UnityEngine.Input.GetMouseButton(0))
                    if (!thisGUITexture.HitTest(UnityEngine.Input.mousePosition))
                        SetStateUp();

            if (isButtonDown)
                if (UnityEngine.Input.GetMouseButtonUp(0))
                    if (!thisGUITexture.HitTest(UnityEngine.Input.mousePosition))
                        SetStateUp();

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
            // Lerp clamps its factor to 0..1, so during animationDelay the factor is negative and
            // the object stays at the start; with AnimateIn(0.1) the factor at 0.225 s is (0.225 -
            // 0.1) / 0.25 = 0.5, halfway.
            transform.localPosition = UnityEngine.Vector3.Lerp(animationStartPosition, animationEndPosition,
                (UnityEngine.Time.realtimeSinceStartup - startTime - animationDelay) / animationLength);

            // Past delay plus length, 0.35 s in that example, the position is snapped exactly to
            // the end and both flags cleared; only an inward slide restores clicking.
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
        GetComponent<UnityEngine.GUITexture>().color = overColor;
    }

    public virtual void SetStateUp()
    {
        isButtonDown = false;
        GetComponent<UnityEngine.GUITexture>().color = defaultColor;
    }

    public virtual void DoButtonAction()
    {
        // Disabling happens before the message is sent, so the receiver already sees the button
        // hidden and unclickable.
        if (DisableButtonWhenClicked)
            Disable();

        // Nothing is sent without a target; DontRequireReceiver means a missing method raises no
        // error, and the boolean flag picks which payload goes with the message.
        if (gameObjectToNotify)
            if (isParameterABoolean)
                gameObjectToNotify.SendMessage(functionToCall, parameterBoolean,
                    UnityEngine.SendMessageOptions.DontRequireReceiver);
            else
                gameObjectToNotify.SendMessage(functionToCall, parameterToPass,
                    UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Hide()
    {
        // Clicking stops at the start of the slide out and is not restored when it ends.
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
        // Hide resets the delay to zero, so the new delay must be applied after it.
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
        GetComponent<UnityEngine.GUITexture>().enabled = false;
    }

    public virtual void Enable()
    {
        isClickable = true;
        GetComponent<UnityEngine.GUITexture>().enabled = true;
    }

    public virtual void DisableClicking() => isClickable = false;

    /// <summary>
    /// Has no effect while the texture is disabled, so a button removed by Disable stays
    /// unclickable after an inward slide or a popup's EnableClicking until Enable is called.
    /// </summary>
    public virtual void EnableClicking()
    {
        if (GetComponent<UnityEngine.GUITexture>().enabled)
            isClickable = true;
    }

    public virtual bool IsClickingEnabled() => isClickable;

    public virtual void SetObjectToNotify(UnityEngine.GameObject newObj) => gameObjectToNotify = newObj;

    public virtual void SetFunctionToCall(string newFunction) => functionToCall = newFunction;
}
