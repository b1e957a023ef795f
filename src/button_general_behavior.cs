[System.Serializable]
public class button_general_behavior : UnityEngine.MonoBehaviour
{
    public string levelToLoad;
    public UnityEngine.GUITexture guiToShow;
    private UnityEngine.GUITexture thisGUITexture;
    private UnityEngine.Touch touch;
    public bool hideButtonWhenClicked;
    public bool hideGUIToShowOnLoad;
    public string iOSURLToLoad;
    public string AndroidURLToLoad;

    public virtual void Start()
    {
        thisGUITexture = GetComponent<UnityEngine.GUITexture>();

        if (guiToShow && hideGUIToShowOnLoad)
            guiToShow.enabled = false;
    }

    public virtual void Update()
    {
        // Only an enabled texture reacts; once hidden by a click it ignores further input until
        // something re-enables it.
        if (thisGUITexture.enabled)
            if (UnityEngine.Input.touchCount > 0)
            {
                touch = UnityEngine.Input.GetTouch(0);

                if (touch.phase == UnityEngine.TouchPhase.Began)
                    if (thisGUITexture.HitTest(touch.position))
                        DoButtonAction();
            }
            else if (UnityEngine.Input.GetMouseButtonDown(0))
                if (thisGUITexture.HitTest(UnityEngine.Input.mousePosition))
                    DoButtonAction();
    }

    public virtual void DoButtonAction()
    {
        if (guiToShow)
            guiToShow.enabled = true;

        if (hideButtonWhenClicked)
            thisGUITexture.enabled = false;

        // An empty scene name means this button opens the store link instead; a null name is not
        // equal to empty and would still reach LoadScene.
        if (levelToLoad != string.Empty)
            UnityEngine.SceneManagement.SceneManager.LoadScene(levelToLoad);
        else
#if UNITY_IOS
            UnityEngine.Application.OpenURL(iOSURLToLoad);
#else
            UnityEngine.Application.OpenURL(AndroidURLToLoad);
#endif
    }

    public virtual void SetLevelToLoad(string levelName) => levelToLoad = levelName;
}
