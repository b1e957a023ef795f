/*
 * Runs the end-of-level results screen. Awake hides everything through Deactivate. Activate shows
 * the background, stats, game-over text and buttons, then Update counts height and nuts up from
 * zero over 1.5 seconds. Activate reads the totals from the level control script, saves a beaten
 * high score to PlayerPrefs and starts the badge animation. Deactivate clears the unlocked-item
 * text, so SetUnlockedItemsText must be called after it and before Activate for that section to
 * appear.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

[System.Serializable]
public class endGUIBehavior : MonoBehaviour {
	
	/// <summary>
	/// The high score badge GUI.
	/// </summary>
	public GUITexture highScoreBadgeGUI;
	public highScoreBadgeBehavior highScoreBadgeScript;
	public GUITexture highScoreBadgeHighlight;
	
	public GUITexture backgroundGUI;

	public GUIText heightDescText;
	public GUIText heightValueText;
	
	public GUIText nutsDescText;
	public GUIText nutsValueText;
	
	public GUIText highScoreDescText;
	public GUIText highScoreValueText;
	
	public _levelControl_Script levelControlScript;
	
	public GUITexture pauseButton;
	public GUIText[] nutStatsText;
	public GUITexture powerUpButton;
	
	public GUITexture dividingLine;
	public GUIText unlockedDescText;
	public GUIText unlockedValueText;
	private String unlockedItemsText;
	
	private int targetNuts;
	private float targetHeight;
	
	private bool isAnimating;
	private float startTime;
	private float animationLength = 1.5f; // in seconds
	
	private int heightValue;
	private int nutsValue;
	private float highScore;

	public GUITexture loadingGUI;

	public GUITexture gameOverText;

	public EvButton playAgainButton;
	public EvButton mainMenuButton;
	public EvButton continueButton;

	private int i;

	/// <summary>
	/// Read once in Awake from the lite_version preference. It decides whether Activate shows the
	/// play-again and main-menu buttons or a single continue button.
	/// </summary>
	private bool liteVersion;
	
	// Use this for initialization
	public virtual void  Awake (){
		Deactivate();
		if (PlayerPrefs.GetInt("lite_version") == 1) {
			liteVersion = true;
		} else {
			liteVersion = false;
		}
	}
	
	public virtual void  Update (){
		if (isAnimating) {
			// Mathf.Lerp clamps t, so the counter never passes the target. For example, a target
			// height of 90 at 0.75 s into the 1.5 s run shows 45.
			heightValue = (int) Mathf.Lerp(0, targetHeight, ((Time.time - startTime) / animationLength));
			heightValue = Mathf.RoundToInt(heightValue);
			heightValueText.text = string.Empty + heightValue;
			
			nutsValue = (int) Mathf.Lerp(0, targetNuts, ((Time.time - startTime) / animationLength));
			nutsValueText.text = string.Empty + nutsValue;

			// When the run ends, both texts are set to the exact targets. Height is rounded here
			// but was truncated while counting, so 89.6 ends as 90.
			if (Time.time > startTime + animationLength) {
				isAnimating = false;
				nutsValueText.text = string.Empty + targetNuts;
				heightValue = Mathf.RoundToInt(targetHeight);
				heightValueText.text = string.Empty + heightValue;
			}
		}
	}
	
	// pubic functions
	public virtual void  Activate (){
		backgroundGUI.enabled = true;
		
		startTime = Time.time;
		isAnimating = true;
		
		targetNuts = levelControlScript.GetNumNuts();
		targetHeight = levelControlScript.GetPlayerMaxHeight();	
		
		highScore = PlayerPrefs.GetFloat("high_score");
		// Only a strictly greater height counts. A missing high_score key reads as 0, so any
		// positive height then sets a record.
		if (targetHeight > highScore) {
			highScore = targetHeight;
			PlayerPrefs.SetFloat("high_score", targetHeight);
			highScoreBadgeGUI.enabled = true;
			highScoreBadgeHighlight.enabled = true;
			highScoreBadgeScript.Activate();
		}
		highScoreValueText.text = string.Empty + Mathf.RoundToInt(highScore);
		
		heightDescText.enabled = true;
		heightValueText.enabled = true;
		nutsDescText.enabled = true;
		nutsValueText.enabled = true;
		highScoreValueText.enabled = true;
		highScoreDescText.enabled = true;
		
		// Deactivate resets this text to empty, so the unlocked section appears only if non-empty
		// text was set afterwards.
		if (unlockedItemsText != string.Empty) {
			dividingLine.enabled = true;
			unlockedDescText.enabled = true;
			unlockedValueText.enabled = true;
			unlockedValueText.text = unlockedItemsText;
		}

		gameOverText.enabled = true;

		if (!liteVersion) {
			playAgainButton.Enable();
			mainMenuButton.Enable();
		} else {
			continueButton.Enable();
		}
		
		// The gameplay controls are hidden while the results are shown.
		powerUpButton.enabled = false;
		pauseButton.enabled = false;
		for (i = 0; i < nutStatsText.Length; i++) {
			nutStatsText[i].enabled = false;
		}
	}
	
	public virtual void  Deactivate (){
		highScoreBadgeGUI.enabled = false;
		highScoreBadgeHighlight.enabled = false;
		
		backgroundGUI.enabled = false;
		
		heightDescText.enabled = false;
		heightValueText.enabled = false;
		nutsDescText.enabled = false;
		nutsValueText.enabled = false;
		highScoreValueText.enabled = false;
		highScoreDescText.enabled = false;

		gameOverText.enabled = false;

		playAgainButton.Disable();
		mainMenuButton.Disable();
		continueButton.Disable();
		
		dividingLine.enabled = false;
		unlockedDescText.enabled = false;
		unlockedValueText.enabled = false;
		unlockedItemsText = string.Empty;
	}
	
	public virtual void SetUnlockedItemsText ( String newText  ){
		unlockedItemsText = newText;
	}
	
	public virtual void LoadMainMenu (){
		loadingGUI.enabled = true;
		// Clicking is turned off on all three buttons, shown or not, so no further button action
		// starts while the scene loads.
		mainMenuButton.DisableClicking();
		playAgainButton.DisableClicking();
		continueButton.DisableClicking();
		PlayerPrefs.SetInt("just_finished_level", 1);
		// Lite players go to buy_screen instead of title_menu. The just_finished_level flag is
		// written before either load.
		if (PlayerPrefs.GetInt("lite_version") == 1) {
			SceneManager.LoadScene("buy_screen");
		} else {
			SceneManager.LoadScene("title_menu");
		}
	}

	public virtual void ReloadLevel (){
		loadingGUI.enabled = true;
		mainMenuButton.DisableClicking();
		playAgainButton.DisableClicking();
		continueButton.DisableClicking();
		SceneManager.LoadScene("main_level");
	}

	public virtual void LoadBuyScreen (){
		loadingGUI.enabled = true;
		mainMenuButton.DisableClicking();
		playAgainButton.DisableClicking();
		continueButton.DisableClicking();
		SceneManager.LoadScene("buy_screen");
	}
}
