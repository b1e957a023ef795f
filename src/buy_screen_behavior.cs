using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityScript.Lang;

[System.Serializable]
public class buy_screen_behavior : MonoBehaviour
{
	private Advertisement ad;

	public GUITexture loadingGUI;

	public GUIText statusGUIText;

	public string iOSURLToLoad;

	public string AndroidURLToLoad;

	public string defaultURLToLoad;

	public GameObject mainMenuButton;

	public GameObject playAgainButton;

	public GameObject downloadButton;

	public bool adTestMode;

	private string gameID;

	private float startTime;

	private bool launchedAd;

	private string adType;

	private float secondsToWaitForAd;

	public buy_screen_behavior()
	{
		adType = "video";
		// The ad gets 7 seconds to become ready before the end buttons are shown without it.
		secondsToWaitForAd = 7f;
	}

	public virtual void Start()
	{
		loadingGUI.enabled = true;
		statusGUIText.enabled = false;
		((EvButton)mainMenuButton.GetComponent(typeof(EvButton))).Disable();
		((EvButton)playAgainButton.GetComponent(typeof(EvButton))).Disable();
		((EvButton)downloadButton.GetComponent(typeof(EvButton))).Disable();
		// This placeholder ID must be replaced with the real Unity Ads game ID before ads can
		// load.
		gameID = "YOUR_UNITY_ADS_GAME_ID";
		Advertisement.Initialize(gameID, adTestMode);
		startTime = Time.time;
		launchedAd = false;
	}

	public virtual void Update()
	{
		if (!launchedAd)
		{
			if (Advertisement.IsReady(adType))
			{
				// The flag is set before showing, so the ad is requested only once even if it
				// stays ready next frame.
				launchedAd = true;
				ShowUnityAd();
			}
			else if (!(Time.time <= startTime + secondsToWaitForAd))
			{
				// Without a ready ad the buttons are enabled anyway, so the player is never stuck
				// on this screen.
				statusGUIText.text = "(Ad failed to load)";
				statusGUIText.enabled = true;
				launchedAd = true;
				EnableFinalButtons();
			}
		}
	}

	public virtual void ClickBuyButton()
	{
		string urlToLoad = defaultURLToLoad;
#if UNITY_IOS
		urlToLoad = iOSURLToLoad;
#elif UNITY_ANDROID
		urlToLoad = AndroidURLToLoad;
#endif
		Application.OpenURL(urlToLoad);
	}

	public virtual void ShowUnityAd()
	{
		if (Advertisement.IsReady(adType))
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = new System.Action<ShowResult>(HandleShowResult);
			Advertisement.Show(adType, options);
		}
	}

	public virtual void HandleShowResult(ShowResult result)
	{
		ShowResult showResult = result;
		if (showResult == ShowResult.Finished)
		{
			UnityEngine.Debug.Log("The ad was successfully shown.");
		}
		else if (showResult == ShowResult.Skipped)
		{
			UnityEngine.Debug.Log("The ad was skipped");
		}
		else if (showResult == ShowResult.Failed)
		{
			UnityEngine.Debug.LogError("The ad failed to be shown.");
		}
		// Buttons appear after any result, whether finished, skipped or failed.
		EnableFinalButtons();
	}

	public virtual void EnableFinalButtons()
	{
		loadingGUI.enabled = false;
		// The scale is set to zero before enabling, since the buttons are expected to grow from
		// zero.
		mainMenuButton.GetComponent<Transform>().localScale = Vector3.zero;
		playAgainButton.GetComponent<Transform>().localScale = Vector3.zero;
		downloadButton.GetComponent<Transform>().localScale = Vector3.zero;
		((EvButton)mainMenuButton.GetComponent(typeof(EvButton))).Enable();
		((EvButton)playAgainButton.GetComponent(typeof(EvButton))).Enable();
		((EvButton)downloadButton.GetComponent(typeof(EvButton))).Enable();
	}

	public virtual void LoadMainMenu()
	{
		loadingGUI.enabled = true;
		((EvButton)mainMenuButton.GetComponent(typeof(EvButton))).DisableClicking();
		((EvButton)playAgainButton.GetComponent(typeof(EvButton))).DisableClicking();
		((EvButton)downloadButton.GetComponent(typeof(EvButton))).DisableClicking();
		// This flag lets the title scene see that a level was just finished.
		PlayerPrefs.SetInt("just_finished_level", 1);
		SceneManager.LoadScene("title_menu");
	}

	public virtual void ReloadLevel()
	{
		loadingGUI.enabled = true;
		((EvButton)mainMenuButton.GetComponent(typeof(EvButton))).DisableClicking();
		((EvButton)playAgainButton.GetComponent(typeof(EvButton))).DisableClicking();
		((EvButton)downloadButton.GetComponent(typeof(EvButton))).DisableClicking();
		SceneManager.LoadScene("main_level");
	}
}
