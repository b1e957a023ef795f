/// <summary>
/// Loads the title_menu scene once on start; Update does nothing.
/// </summary>
[System.Serializable]
public class auto_loader_Script : UnityEngine.MonoBehaviour
{
    public virtual void Start() => UnityEngine.SceneManagement.SceneManager.LoadScene("title_menu");

    public virtual void Update()
    {
    }

}
