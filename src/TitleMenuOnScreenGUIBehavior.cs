/*
 * Drives the title menu. On wake it migrates and seeds saved preferences, and Update then cycles
 * through every theme's skybox and particle material behind the splash screen before settling on
 * the saved theme. After that, Update slides this object between the main screen and four
 * neighbouring screens, fades a white backdrop in or out, and shows queued info popups one at a
 * time. Popups and the character picker set an announcing flag that freezes Update and blocks
 * buttons and swiping until the popup queue empties. Swipes change the theme one step at a time,
 * and each theme change is saved and broadcast to the active objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleMenuOnScreenGUIBehavior : MonoBehaviour {
  
  public GameObject infoPopup;
  bool needInfoPopup;
  /// <summary>
  /// Queue of popup messages. ShowGoldenNutsInfo pushes to the back, AnnoucenNextInfo shifts from
  /// the front, and Update starts the next one whenever the queue is non-empty and nothing is being
  /// announced.
  /// </summary>
  UnityScript.Lang.Array infoPopupText;
  
  /// <summary>
  /// True while an info popup or the character picker is open. Update returns early on it, so
  /// screen slides and queued popups wait.
  /// </summary>
  bool isAnouncing;
  
  public EvPopupWindow characterSelectPopup;
  
  public GoldenNutsHandler goldenNutsScript;

  public AudioSource forestAudioSource;
  public AudioClip forestAudioClip;
  public AudioClip stormyForestAudioClip;

  public EvButton[] allEvButtons;
  public EvSwitch[] allEvSwitches;
  
  public GUITexture liteGUITexture;
  
  public GUITexture loadingScreen;
  public GUITexture splashScreen;

  public EvButton instructionsScreenPlayButton;

  Transform screenTransform;
  
  Vector3 startPos;
  Vector3 targetPos;
  
  /// <summary>
  /// Each screen sits one unit from the main screen along x or y. Moving this transform to a
  /// screen's vector brings that screen into view, for example (1,0,0) for the about screen.
  /// </summary>
  Vector3 mainScreenPosition = new Vector3(0, 0, 0);
  Vector3 aboutScreenPosition = new Vector3(1, 0, 0);
  Vector3 optionsScreenPosition = new Vector3(0, 1, 0);
  Vector3 instructionsScreenPosition = new Vector3(-1, 0, 0);
  Vector3 unlockablesScreenPosition = new Vector3(0, -1, 0);
  
  bool isAnimating;
  
  public GUITexture whiteGUIBackground;
  bool isWhiteBackgroundAnimatingOn;
  bool isWhiteBackgroundAnimatingOff;
  float whiteBackgroundTransAmount;
  
  float startTime;
  /// <summary>
  /// Length in seconds of both screen slides and title-object moves.
  /// </summary>
  float animationLength = 0.2f;
  
  Touch touch;
  
  int i;
  
  /// <summary>
  /// Theme index that plays rain and the stormy forest clip instead of the normal particles and
  /// forest clip.
  /// </summary>
  int thunderstormTheme = 3;
  public Material[] themeSkyboxes;
  public Transform themeTitleObjectControllerTransform;
  public ParticleSystem environmentalParticlesEmitter;
  public ParticleSystem environmentalRainParticlesEmitter;
  public Material[] themeEnvironmentalParticleMaterial;
  
  public float distanceBetweenTitleObjects;
  
  int currentTheme;
  bool animatingTitleObjects;
  bool animatingTitleObjectsBounceBack;
  float titleBoxAnimStartTime;
  float titleBoxAnimStartX;
  float titleBoxAnimEndX;
  
  bool isLoading;
  /// <summary>
  /// Next theme index to preload during the splash phase of Update; it counts up to
  /// themeSkyboxes.Length.
  /// </summary>
  int themeCounter = 0;

  public SwipeSurface swipeSurface;

  float damping = 0.08f;
  float maxSpeed = 1000.0f;
  Vector3 curVelocity = Vector3.zero;
  
  public bool liteVersion;
  
  void Awake () {
    
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    loadingScreen.enabled = false;
    splashScreen.enabled = true;
    isLoading = true;
    
    themeCounter = 0;
    startTime = Time.time;
    
    // The inspector flag is mirrored into preferences as 1 or 0 and shows or hides the lite
    // overlay.
    if (liteVersion) {
      PlayerPrefs.SetInt("lite_version", 1);
      liteGUITexture.enabled = true;
    } else {
      PlayerPrefs.SetInt("lite_version", 0);
      liteGUITexture.enabled = false;
    }
    
    infoPopupText = new UnityScript.Lang.Array();
    
    // When the stored version string matches neither listed value, including a first run where the
    // key is missing, progress and unlock counters are reset. Settings get defaults only where
    // absent, so sound, music, handedness and theme choices survive.
    if ((PlayerPrefs.GetString("version") == "1.1.0") || 
        (PlayerPrefs.GetString("version") == "1.5.0")) {}
    else {
      if (PlayerPrefs.HasKey("metric")){PlayerPrefs.DeleteKey("metric");}
      if (!PlayerPrefs.HasKey("sound_effects_on")){PlayerPrefs.SetInt("sound_effects_on", 1);}
      if (!PlayerPrefs.HasKey("music_on")){PlayerPrefs.SetInt("music_on", 1);}
      if (!PlayerPrefs.HasKey("right_handed")){PlayerPrefs.SetInt("right_handed", 1);}
      if (!PlayerPrefs.HasKey("theme")){PlayerPrefs.SetInt("theme", 0);}
      PlayerPrefs.SetInt("played_before", 0);
      PlayerPrefs.SetInt("CollectedPowerupBefore", 0);
      PlayerPrefs.SetInt("golden_nuts", 0);
      PlayerPrefs.SetInt("powerup_multiplier", 1);
      PlayerPrefs.SetInt("characters_unlocked", 1);
      PlayerPrefs.SetInt("powerup_percentage_modifier", 0);
    }
    
    // Unlock thresholds are rewritten on every launch, and the unlockables screen reads them back
    // from these keys.
    PlayerPrefs.SetInt("unlockHeight_Trampoline", 150);
    PlayerPrefs.SetInt("unlockHeight_RedShieldNut", 1000);
    PlayerPrefs.SetInt("unlockHeight_BlueShieldNut", 300);
    PlayerPrefs.SetInt("unlockHeight_InvincibleNut", 1500);
    PlayerPrefs.SetInt("unlockNumberEnemiesKilled_LightningNut", 5);
    PlayerPrefs.SetInt("unlockNumberNuts_Spring", 50);
    
    PlayerPrefs.SetInt("numberOfUnlockableItems", 6);
    
    // Stamped after the check above, so the reset runs only on a launch where the stored value did
    // not already match.
    PlayerPrefs.SetString("version", "1.5.0");
    
    Random.InitState((int) Time.time);
    
    // The saved theme is applied now, but the splash loop in Update overwrites the skybox and
    // particle material until it finishes and calls SwapTheme again.
    currentTheme = PlayerPrefs.GetInt("theme");
    swipeSurface.SetIndex(currentTheme);
    animatingTitleObjects = false;
    animatingTitleObjectsBounceBack = false;
    SwapTheme(currentTheme, false);
    
    screenTransform = transform;
    screenTransform.position = mainScreenPosition;
    
    isAnimating = false;
    
    isWhiteBackgroundAnimatingOn = false;
    isWhiteBackgroundAnimatingOff = false;
    // The inspector alpha is captured before the backdrop is made transparent; fades run between
    // zero and this value, and in the other order the fade target would be zero.
    whiteBackgroundTransAmount = whiteGUIBackground.color.a;
    Color newWhiteBackground = whiteGUIBackground.color;
    newWhiteBackground.a = 0;
    whiteGUIBackground.color = newWhiteBackground;
    
    instructionsScreenPlayButton.Enable();
    
    // After a level ends, the loading overlay is shown instead of the splash. Deleting the key
    // makes this a one-shot flag, and Update hides both overlays once preloading completes.
    if (PlayerPrefs.GetInt("just_finished_level") == 1) {
      PlayerPrefs.DeleteKey("just_finished_level");
      loadingScreen.enabled = true;
      splashScreen.enabled = false;
    }
  }
  
  void Update () {
    if (isLoading) {
      // Applies at most one theme per frame, each 0.2 s after the previous one. With four skyboxes
      // they are applied roughly at 0, 0.2, 0.4 and 0.6 s after Awake.
      // themeEnvironmentalParticleMaterial needs at least as many entries as themeSkyboxes.
      if (Time.time - startTime > 0.2f * themeCounter) {
        RenderSettings.skybox = themeSkyboxes[themeCounter];
        environmentalParticlesEmitter.GetComponent<Renderer>().material = themeEnvironmentalParticleMaterial[themeCounter];
        themeCounter++;
      }
      
      // Once every skybox has been applied, the saved theme is restored and both overlays are
      // hidden, which ends the splash phase for good.
      if (themeCounter >= themeSkyboxes.Length) {
        SwapTheme(currentTheme, false);
        splashScreen.enabled = false;
        loadingScreen.enabled = false;
        isLoading = false;
        
      }
    } else {
      if (isAnouncing) return;

      if (isAnimating) {
        // Slerp clamps its fraction to 0..1, so frames past animationLength hold the target; the
        // snap below then sets it exactly.
        screenTransform.position = Vector3.Slerp(startPos, targetPos, (Time.time - startTime) / animationLength);
        
        // The backdrop fades in when leaving the main screen and out when returning, using the
        // same fraction as the slide.
        if (isWhiteBackgroundAnimatingOn) {
          float whiteValue = Mathf.Lerp(0, whiteBackgroundTransAmount, (Time.time - startTime) / animationLength);
          Color newWhiteBackground = whiteGUIBackground.color;
          newWhiteBackground.a = whiteValue;
          whiteGUIBackground.color = newWhiteBackground;
        }
        
        if (isWhiteBackgroundAnimatingOff) {
          float whiteValue = Mathf.Lerp(whiteBackgroundTransAmount, 0, (Time.time - startTime) / animationLength);
          Color newWhiteBackground = whiteGUIBackground.color;
          newWhiteBackground.a = whiteValue;
          whiteGUIBackground.color = newWhiteBackground;
        }
        
        // On the final frame, position and backdrop alpha snap to their end values. The swipe
        // surface is re-enabled only on arrival at the main screen.
        if (Time.time - startTime > animationLength) {
          isAnimating = false;
          screenTransform.position = targetPos;
          
          if (isWhiteBackgroundAnimatingOn) {
            float whiteValue = whiteBackgroundTransAmount;
            Color newWhiteBackground = whiteGUIBackground.color;
            newWhiteBackground.a = whiteValue;
            whiteGUIBackground.color = newWhiteBackground;
          }
          
          if (isWhiteBackgroundAnimatingOff) {
            float whiteValue = 0;
            Color newWhiteBackground = whiteGUIBackground.color;
            newWhiteBackground.a = whiteValue;
            whiteGUIBackground.color = newWhiteBackground;
          }
          
          if (targetPos == mainScreenPosition)
            swipeSurface.Enable();
        }
      }
      
      if (animatingTitleObjects) {
        float titlePos = Mathf.Lerp(titleBoxAnimStartX, titleBoxAnimEndX, (Time.time - titleBoxAnimStartTime) / animationLength);
        Vector3 temp = themeTitleObjectControllerTransform.localPosition;
        temp.x = titlePos;
        themeTitleObjectControllerTransform.localPosition = temp;
        
        if (Time.time - titleBoxAnimStartTime > animationLength) {
          animatingTitleObjects = false;
          temp = themeTitleObjectControllerTransform.localPosition;
          temp.x = titleBoxAnimEndX;
          themeTitleObjectControllerTransform.localPosition = temp;
        }
      }
      
      // In the first half of animationLength the box moves from start X to end X, in the second
      // half it moves back, and then X is pinned to the start. With animationLength 0.2, at 0.05 s
      // it is halfway out and at 0.15 s halfway back.
      if (animatingTitleObjectsBounceBack) {
        if (Time.time - titleBoxAnimStartTime < 0.5f * animationLength) {
          float titlePos = Mathf.Lerp(titleBoxAnimStartX, titleBoxAnimEndX, (Time.time - titleBoxAnimStartTime) / (0.5f * animationLength));
          Vector3 temp = themeTitleObjectControllerTransform.localPosition;
          temp.x = titlePos;
          themeTitleObjectControllerTransform.localPosition = temp;
        } else {
          float titlePos = Mathf.Lerp(titleBoxAnimEndX, titleBoxAnimStartX, (Time.time - titleBoxAnimStartTime - 0.5f * animationLength) / (0.5f * animationLength));
          Vector3 temp = themeTitleObjectControllerTransform.localPosition;
          temp.x = titlePos;
          themeTitleObjectControllerTransform.localPosition = temp;
        }
        
        if (Time.time - titleBoxAnimStartTime > animationLength) {
          animatingTitleObjectsBounceBack = false;
          float titlePos = titleBoxAnimStartX;
          Vector3 temp = themeTitleObjectControllerTransform.localPosition;
          temp.x = titlePos;
          themeTitleObjectControllerTransform.localPosition = temp;
        }
      }
      
      // Reached only when nothing is being announced, because of the early return above, so popups
      // open one after another and never stack.
      if (infoPopupText.length > 0)
        AnnoucenNextInfo();

    }
  }
  
  /// <summary>
  /// Blocks swipes and buttons, creates a popup from the prefab, gives it the oldest queued
  /// message, and registers this object so the popup can report back.
  /// </summary>
  public void AnnoucenNextInfo () {
    swipeSurface.Disable();
    isAnouncing = true;
    DisableButtons();
    
    GameObject tempInfoPopupGO = Instantiate(infoPopup, Vector3.zero, Quaternion.identity) as GameObject;
    InfoPopup tempInfoPopup = tempInfoPopupGO.GetComponent(typeof(InfoPopup)) as InfoPopup;
    tempInfoPopup.SetText((string) infoPopupText.Shift());
    tempInfoPopup.SetObjectToNotify(this.gameObject);
  }
  
  /// <summary>
  /// If more messages are waiting, the queue continues. Otherwise buttons are unblocked, and
  /// swiping comes back only when the view is on the main screen, because other screens keep
  /// swiping off.
  /// </summary>
  public void InfoPopupClosed () {
    if (infoPopupText.length > 0) {
      AnnoucenNextInfo();
    } else {
      isAnouncing = false;
      EnableButtons();
      if (screenTransform.position == mainScreenPosition)
        swipeSurface.Enable();
    }
  }
  
  public void DisableSwipe () {
    swipeSurface.Disable();
  }
  
  public void EnableSwipe () {
    swipeSurface.Enable();
  }
  
  /// <summary>
  /// Mirrored by EnableButtons; the announcing paths call this before they open a popup.
  /// </summary>
  public void DisableButtons () {
    var i = 0;
    for (i = 0; i < allEvButtons.Length; i++)
      allEvButtons[i].DisableClicking();
    
    for (i = 0; i < allEvSwitches.Length; i++)
      allEvSwitches[i].DisableClicking();
  }
  
  public void EnableButtons () {
    var i = 0;
    for (i = 0; i < allEvButtons.Length; i++)
      allEvButtons[i].EnableClicking();
    
    for (i = 0; i < allEvSwitches.Length; i++)
      allEvSwitches[i].EnableClicking();
  }
  
  /// <summary>
  /// With more than one unlocked character, the picker opens under the same lock used for info
  /// popups; with only one, the game starts directly.
  /// </summary>
  public void SelectCharacter () {
    if (goldenNutsScript.GetNumberOfCharactersUnlocked() > 1) {
      swipeSurface.Disable();
      DisableButtons();
      isAnouncing = true;
      characterSelectPopup.Activate();
    } else {
      StartGame();
    }
  }
  
  /// <summary>
  /// Setting played_before makes later presses of play skip the instructions screen and go straight
  /// to SelectCharacter.
  /// </summary>
  public void StartGame () {
    loadingScreen.enabled = true;
    PlayerPrefs.SetInt("played_before", 1);
    SceneManager.LoadScene("main_level");
  }
  
  /// <summary>
  /// Each GoTo method starts a slide from the current position, so a request made mid-slide
  /// continues from wherever the screen is. Returning to main fades the backdrop out, and the other
  /// screens fade it in.
  /// </summary>
  public void GoToMainScreen () {
    EnableSwipe();
    startPos = screenTransform.position;
    targetPos = mainScreenPosition;
    startTime = Time.time;
    isAnimating = true;
    isWhiteBackgroundAnimatingOn = false;
    isWhiteBackgroundAnimatingOff = true;
  }
  
  public void GoToAboutScreen () {
    DisableSwipe();
    startPos = screenTransform.position;
    targetPos = aboutScreenPosition;
    startTime = Time.time;
    isAnimating = true;
    isWhiteBackgroundAnimatingOn = true;
    isWhiteBackgroundAnimatingOff = false;
  }
  
  public void GoToPriveLioWebsite () {
    Application.OpenURL("http://www.studio.example");
  }
  
  public void GoToOptionsScreen () {
    DisableSwipe();
    startPos = screenTransform.position;
    targetPos = optionsScreenPosition;
    startTime = Time.time;
    isAnimating = true;
    isWhiteBackgroundAnimatingOn = true;
    isWhiteBackgroundAnimatingOff = false;
  }
  
  public void ShowGoldenNutsInfo () {
    infoPopupText.Push(goldenNutsScript.CreateString(true));
  }
  
  /// <summary>
  /// Until a game has been started once, play goes through the instructions screen with its play
  /// button enabled; after that it goes straight to character selection.
  /// </summary>
  public void GoToInstructionsScreen () {
    DisableSwipe();
    if (PlayerPrefs.GetInt("played_before") != 1) { 
      startPos = screenTransform.position;
      targetPos = instructionsScreenPosition;
      startTime = Time.time;
      isAnimating = true;
      isWhiteBackgroundAnimatingOn = true;
      isWhiteBackgroundAnimatingOff = false;
      instructionsScreenPlayButton.Enable();
    } else {
      SelectCharacter();
    }
  }
  
  public void GoToUnlockablesScreen () {
    DisableSwipe();
    startPos = screenTransform.position;
    targetPos = unlockablesScreenPosition;
    startTime = Time.time;
    isAnimating = true;
    isWhiteBackgroundAnimatingOn = true;
    isWhiteBackgroundAnimatingOff = false;
  }
  
  /// <summary>
  /// Jumps without animation and cancels any running slide or fade. The instructions play button is
  /// disabled on this route, unlike the first-play route.
  /// </summary>
  public void GoToInstructionsFromAboutScreen () {
    DisableSwipe();
    instructionsScreenPlayButton.Disable();
    screenTransform.position = instructionsScreenPosition;
    isAnimating = false;
    isWhiteBackgroundAnimatingOn = false;
    isWhiteBackgroundAnimatingOff = false;
  }
  
  public void GoToFacebook () {
    var facebookURI = "http://www.facebook.com/ExampleStudio";
    facebookURI = "http://m.facebook.com/ExampleStudio";
    Application.OpenURL(facebookURI);
  }
  
  public void GoToTwitter () {
    var twitterURI = "http://twitter.com/ExampleStudio";
    twitterURI = "http://mobile.twitter.com/ExampleStudio";
    Application.OpenURL(twitterURI);
  }
  
  /// <summary>
  /// Moves at most one theme per swipe, whatever the index distance: from theme 1, an index of 3
  /// gives theme 2. An equal index does nothing.
  /// </summary>
  public void ProcessSwipe (int newIndex) {
    if (newIndex > currentTheme) {
      SwapThemeUp();
    } else if (newIndex < currentTheme) {
      SwapThemeDown();
    }
  }
  
  public void SwapThemeDown () {
    SwapTheme(currentTheme - 1, true);
  }
  
  public void SwapThemeUp () {
    SwapTheme(currentTheme + 1, true);
  }
  
  /// <summary>
  /// Indexes below zero clamp to 0, and indexes at or past the last skybox keep the current theme,
  /// so swiping past either end does not wrap. With four themes, SwapThemeUp from 3 asks for 4 and
  /// stays on 3.
  /// </summary>
  public void SwapTheme (int theTheme, bool animateMove) {
    
    if (theTheme < 0) {
      theTheme = 0;
    }
    else if (theTheme >= themeSkyboxes.Length) {
      theTheme = currentTheme;
    }
    
    SetTheme(theTheme);
  }
  
  /// <summary>
  /// Saves the index, applies its particle material and skybox, and switches between rain and
  /// normal particles. The forest clip changes only if it differs, so the ambient sound does not
  /// restart on repeated calls. newTheme must be a valid index into both material arrays, since it
  /// is not checked here.
  /// </summary>
  public void SetTheme (int newTheme) {
    currentTheme = newTheme;
    PlayerPrefs.SetInt("theme", currentTheme);
    
    environmentalParticlesEmitter.GetComponent<Renderer>().material = themeEnvironmentalParticleMaterial[currentTheme];
    RenderSettings.skybox = themeSkyboxes[currentTheme];
    
    if (currentTheme == thunderstormTheme) {
      environmentalRainParticlesEmitter.Play();
      environmentalParticlesEmitter.Stop();
      environmentalParticlesEmitter.Clear();
      
      if (forestAudioSource.clip != stormyForestAudioClip) {
        forestAudioSource.clip = stormyForestAudioClip;
        forestAudioSource.Play();
      }
      
    }
    else {
      environmentalRainParticlesEmitter.Stop();
      environmentalRainParticlesEmitter.Clear();
      environmentalParticlesEmitter.Play();
      
      if (forestAudioSource.clip != forestAudioClip) {
        forestAudioSource.clip = forestAudioClip;
        forestAudioSource.Play();
      }
    }
    
    // Each active GameObject receives UpdateTheme; DontRequireReceiver lets objects without that
    // method ignore it.
    var allGameObjectsInScreen = FindObjectsOfType(typeof(GameObject)) as GameObject[];
    foreach (GameObject ua in allGameObjectsInScreen) {
      ua.SendMessage("UpdateTheme", SendMessageOptions.DontRequireReceiver);
    }
  }
}
