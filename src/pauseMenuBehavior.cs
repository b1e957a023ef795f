/*
 * Slides a pause menu in and out and leaves the actual pausing to the level control script. Start
 * sets the sound and music switches from the level's settings, places the menu at its hidden
 * position and disables its buttons. ShowMenu enables the buttons and pauses the game while Update
 * slides the menu in. HideMenu unpauses the game, and Update slides the menu out, disabling the
 * buttons only once it is out of view. Escape opens the menu when the pause button accepts clicks
 * and closes it once it is fully open; Escape is ignored while the menu slides.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class pauseMenuBehavior : MonoBehaviour {
	
	public GUITexture loadingScreen;
	
	//cached references
	public _levelControl_Script levelControlScript;
	
	//other references
	public EvButton pauseButton;
	public EvButton resumeGUI;
	public EvButton mainMenuGUI;
	public EvSwitch sfxSwitch;
	public EvSwitch musicSwitch;

	public GUITexture[] allGUITextures;
	public GUIText[] allGUITexts;
	private int i;
	
	private Transform menuTransform;
	
	private float startTime;
	
	private bool isShowing;
	private bool isHiding;
	
	private float timeSinceLastTouch;
	
	private bool isMenuOpen;
	
	private Vector3 showingPosition = new Vector3(0,0,0);
	private Vector3 hidingPosition = new Vector3(0,0.51f,0);

	private float moveSpeed = 4;

	private Touch touch;

	private bool liteVersion;
	
	// Use this for initialization
	public virtual void  Start (){
		if (PlayerPrefs.GetInt("lite_version") == 1) {
			liteVersion = true;
		} else {
			liteVersion = false;
		}

		menuTransform = transform;
		
		isShowing = false;
		isHiding = false;
		isMenuOpen = false;

		if (levelControlScript.GetIsSoundEffectsEnabled()) {
			sfxSwitch.SetValue(true);
		} else {
			sfxSwitch.SetValue(false);
		}
		if (levelControlScript.GetIsMusicEnabled()) {
			musicSwitch.SetValue(true);
		} else {
			musicSwitch.SetValue(false);
		}
		
		menuTransform.position = hidingPosition;
		
		timeSinceLastTouch = 0;
		
		DisableMenuButtons();
	}
	
	// Update is called once per frame
	public virtual void  Update (){		
		if (isShowing) {
			// Real time is not affected by Time.timeScale, so the slide runs the same while
			// paused. At moveSpeed 4 it takes 0.25 s, so after 0.125 s the menu is halfway.
			menuTransform.position = Vector3.Lerp(hidingPosition, showingPosition, (Time.realtimeSinceStartup - startTime) * moveSpeed);
			if ((Time.realtimeSinceStartup - startTime)*moveSpeed > 1) {
				isShowing = false;
				isMenuOpen = true;
			}
		} else if (isHiding) {
			menuTransform.position = Vector3.Lerp(showingPosition, hidingPosition, (Time.realtimeSinceStartup - startTime) * moveSpeed);
			if ((Time.realtimeSinceStartup - startTime)*moveSpeed > 1) {
				isHiding = false;
				// Buttons stay enabled during the slide out and are turned off only when the menu
				// reaches its hidden position.
				DisableMenuButtons();
			}
		} else if (isMenuOpen) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				HideMenu();
			}
		} else if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape opens the menu only while the pause button currently accepts clicks.
			if (pauseButton.IsClickingEnabled()) { 
				ShowMenu();
			}
		}
	}
	
	// public methods
		
	public virtual void LoadMainMenu (){
		levelControlScript.UnPauseGame();
		// The time scale is set back to 1 before the load, so the next scene does not start with a
		// changed time scale.
		Time.timeScale = 1;
		loadingScreen.enabled = true;
		PlayerPrefs.SetInt("just_finished_level", 1);
		// Lite players go to buy_screen instead of title_menu.
		if (!liteVersion) {
			SceneManager.LoadScene("title_menu");
		} else {
			SceneManager.LoadScene("buy_screen");
		}
	}
		
	public virtual void ShowMenu (){
		startTime = Time.realtimeSinceStartup;
		isShowing = true;
		EnableMenuButtons();
		levelControlScript.ResetSecondsPlayedCounter();
		levelControlScript.SetGameModePaused();
		
	}
	
	public virtual void HideMenu (){
		startTime = Time.realtimeSinceStartup;
		isHiding = true;
		// isMenuOpen is cleared at once, so Escape does nothing until the slide out ends.
		isMenuOpen = false;
		levelControlScript.UnPauseGame();
	}
	
	public virtual void EnableMenuButtons (){
		resumeGUI.Enable();
		mainMenuGUI.Enable();
		sfxSwitch.Enable();
		musicSwitch.Enable();
		for (i = 0; i < allGUITextures.Length; i++) {
			allGUITextures[i].enabled = true;
		}
		for (i = 0; i < allGUITexts.Length; i++) {
			allGUITexts[i].enabled = true;
		}
	}
	
	public virtual void DisableMenuButtons (){
		resumeGUI.Disable();
		mainMenuGUI.Disable();
		sfxSwitch.Disable();
		musicSwitch.Disable();
		for (i = 0; i < allGUITextures.Length; i++) {
			allGUITextures[i].enabled = false;
		}
		for (i = 0; i < allGUITexts.Length; i++) {
			allGUITexts[i].enabled = false;
		}
	}
}
