using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class levelLoaderScript : MonoBehaviour
{
    public string levelToLoad;

    public virtual void DoAction()
    {
        //using this function so that you can call another routine before loading an actual level;
        if (levelToLoad != string.Empty)
        {
            SceneManager.LoadScene(levelToLoad);
        }
    }
}
