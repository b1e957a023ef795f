/*
 * Runs one climbing run up a procedurally built tree: it sets up the level from saved preferences,
 * spawns the player and the opening branches, then drives the camera, tree generation, unlocks,
 * announcements and pausing from Update according to a single game-mode value. Awake reads unlock
 * thresholds, theme and audio settings and seeds the first branches and tree sections. Start
 * instantiates every prefab off-screen so they load before play. Update then holds the Loading
 * mode for 0.3 seconds of real time before switching to Normal play. GenerateBranches is the core
 * spawner, placing branches, platforms, nuts, branch items, obstacles and filler detail in a
 * spiral around the tree. Other objects call the public methods to report nuts, kills, deaths and
 * popups.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

[System.Serializable]
public class _levelControl_Script : MonoBehaviour {
		/// <summary>
		/// When set, each nut group is replaced by one nut forced into the invincible special mode,
		/// skipping the usual multi-nut and random special roll.
		/// </summary>
		public bool onlyMakeInvincibleNuts=false;

		public GameObject infoPopup;

		public PowerupLengthTextBehavior PowerupLengthController;
		public GoldenNutsHandler goldenNutsScript;
		
		public AudioSource forestAudioSource;
		public AudioClip forestAudioClip;
		public AudioClip stormyForestAudioClip;
		public AudioSource fireworksAudioSource;

		public GameObject leafParticles;

		public AudioSource musicAudioSource;
		public AudioClip endThemeClip;
		public AudioClip[] musicTracks;

		public AudioSource branchItemAudioSource;
		public AudioClip trampolineSoundClip;
		public AudioClip springSoundClip;
		public AudioClip branchHopSoundClip;
		public AudioClip breakingPlatformSoundClip;
		
		public AudioSource nutsLossAudioSource;
		public AudioClip dieSoundClip;
		public AudioClip loseNutsSoundClip;
		public AudioClip loseShieldSoundClip;

		public GameObject mainChar;

		public GameObject liteTreeTop;
		/// <summary>
		/// World height at which the lite-version tree top is placed; a lite run ends there.
		/// </summary>
		private float liteTopHeight=600;

		public GameObject[] treeSection;
		/// <summary>
		/// Vertical size of one tree section. It spaces new sections, sets how far ahead branches
		/// are generated and offsets the golden nut.
		/// </summary>
		public float treeSectionHeight=40;
		/// <summary>
		/// Radius of the tree cylinder; branches sit on it. The player orbits at this plus
		/// playerDistanceFromTree, and the camera orbits at this plus cameraOffset.z.
		/// </summary>
		public float treeSectionRadius=6;

		public GameObject[] branch;
		public GameObject[] platforms;
		public GameObject[] movingPlatforms;
		public GameObject[] breakingPlatforms;
		public Obstacle[] obstacle;
		public GameObject nut;
		public GameObject nutLoss;
		public GameObject goldenNut;
		public GameObject[] bonusItems;
		/// <summary>
		/// Set to 20 seconds here; no shown method reads it.
		/// </summary>
		private float bonusItemsTimeLength=20.0f;

		public GameObject trampoline;
		public GameObject springObj;

		public GameObject sparkleParticles;
		public GameObject specialSparkleParticles;
		public GameObject largeSparkleParticles;

		public GameObject smokePuffParticles;

		public ProgressBarController progressBarControllerScript;

		public GUITexture pauseButtonGUI;
		public pauseMenuBehavior pauseMenuScript;
		public _onScreenGUI_Behavior onScreenGUIScript;
		public endGUIBehavior endGUIScript;
		public GameObject announcementTextGUI;
		
		public GameObject mainCamera;
		private Transform mainCameraTransform;
		private _cameraControl_Script cameraScript;
		private Vector3 cameraWantedPosition;
		/// <summary>
		/// Only the z component is used, as the camera's extra distance outward from the tree
		/// surface.
		/// </summary>
		private Vector3 cameraOffset=new Vector3(0, 6,25);
		private float cameraHeightOffset=4.0f; //down-up camera distance from player in normal mode
		private float cameraSpecialModeHeightOffset=-4; //down-up camera distance from player in special gameMode
		private float cameraSpecialModeEndHeightOffset=0; //down-up camera distance from player at end of special zoom effect
		/// <summary>
		/// Assigned here; no shown method reads it.
		/// </summary>
		private float cameraMaxLagHeight=12.0f;
		private Vector3 cameraRotation=new Vector3(0, 180, 0);

		/// <summary>
		/// Angle in degrees of the end-screen camera orbit. It starts at the player's angle and
		/// grows at endScreenCameraRotateSpeed degrees per second.
		/// </summary>
		private float endScreenCameraRotation=0;
		private float endScreenCameraRotateSpeed=6.0f;

		public ParticleSystem environmentalParticleEmitter;
		public ParticleSystem environmentalRainParticleEmitter;

		public GameObject fadeFromWhiteGUI;
		public GameObject fadeUpToWhiteGUI;
		public GameObject fullScreenLightningGUI;

		public GUITexture loadingScreen;
		public Countdown_Behavior countdownScript;

		public GameObject powerupInfoGUIPrefab;
		public Texture powerupInfoRightyTexture;
		public Texture powerupInfoLeftyTexture;

		public GameObject highScoreRing;
		private spinBehavior highScoreSpinScript;
		private GameObject highScoreRingCreated;
		public GameObject fireworksRing;
		private GameObject fireworksRingCreated;
		private fireworks_ring_behavior fireworksRingScript;
		
		/// <summary>
		/// High score read from preferences at start. The high-score ring sits at this height, and
		/// passing it triggers the one-time announcement.
		/// </summary>
		private float highScoreValue;
		private bool shouldAnnounceHighScore;

		/// <summary>
		/// The camera height that, once passed, triggers creation of the next tree section. It
		/// starts 20 below the first section to be built, so each section appears before the camera
		/// reaches it.
		/// </summary>
		private float nextCameraHeight;
		private float nextTreeHeightToCreate;

		public Theme[] levelTheme;
		private int currentTheme;
		/// <summary>
		/// Index into levelTheme that switches the environment to rain and the stormy forest
		/// ambience.
		/// </summary>
		private int thunderstormTheme=3;
		public ThunderAudioSourceController thunderAudioController;

		private int numNuts;
		
		/// <summary>
		/// Current phase: Loading, Normal, Paused, CountDown or EndScreen. Update dispatches on it,
		/// and PauseGame only acts in Normal.
		/// </summary>
		private possibleGameModes gameMode;
		private GameObject playerCharacter;
		private Transform playerTransform;
		private Rigidbody playerRigidbody;
		private _playerControl_Script playerControllerScript;
		/// <summary>
		/// Highest y the player has reached. The camera follows this, not the live height, so
		/// falling does not pull the camera down.
		/// </summary>
		private float playerMaxHeight=0.0f;
		/// <summary>
		/// Time.time at which the last special mode ended. The start value of -100 keeps the
		/// post-special camera blend from running at game start.
		/// </summary>
		private float specialModeEndTime=-100;
		private Vector3 playerStartPosition=new Vector3(0, 3, 7.7f);
		
		private float playerDistanceFromTree=5.0f;
		private float cameraPositionMultiplier=1.0f;

		private float playerLastHeight=0;
		
		/// <summary>
		/// Shared loop counter reused by several methods. The nut loop in GenerateBranches also
		/// sets it to 1000 to end early.
		/// </summary>
		private int i;
		private Vector3 tempVector;
		private Touch touch;
		
		/// <summary>
		/// Most recent branch or platform on the main spiral. GenerateBranches grows upward from
		/// its angle and height.
		/// </summary>
		private GameObject lastCreatedBranch;
		private Vector3 firstBranchPosition=new Vector3(0, 0, 6);

		private float gameStartTime;
		private bool gameIsPausable=false;
		
		private bool justLostFocus=false;
		private bool justGotPaused=false;

		private AudioListener mainCameraAudio;
		private bool isMusicEnabled;
		private bool isSoundEffectsEnabled;
		private float musicOffLevel=0.0f;
		private float soundEffectsOffLevel=0.0f;
		private float musicOnLevel=1.0f;
		private float soundEffectsOnLevel=1.0f;

		/// <summary>
		/// One flag per unlockable item, indexed by the item_ constants below and persisted as
		/// "unlockable"+index. item_Trampoline keeps its default of 0.
		/// </summary>
		private bool[] unlockedItems;
		private int item_Trampoline;
		private float unlockHeight_Trampoline;
		private int item_RedShieldNut=1;
		private float unlockHeight_RedShieldNut;
		private int item_BlueShieldNut=2;
		private float unlockHeight_BlueShieldNut;
		private int item_InvincibleNut=3;
		private float unlockHeight_InvincibleNut;
		private int item_LightningNut=4;
		private float unlockNumberEnemiesKilled_LightningNut;
		private int item_Spring=5;
		private float unlockNumberNuts_Spring;
		private int numberOfUnlockableItems;
		private int numberOfEnemiesKilled;
		/// <summary>
		/// The lowest height at which a height-based unlock is still pending. Update calls
		/// UnlockNextItem once the player's max height reaches it.
		/// </summary>
		private float nextHeightToUnlockSomething=0;
		private int goldenNutsCollected=0;
		
		/// <summary>
		/// Special-mode names that a nut may roll, such as "REDSHIELD". It grows as items unlock.
		/// </summary>
		private UnityScript.Lang.Array availableNuts;
		/// <summary>
		/// Indices into obstacle for enemies allowed to spawn. Entries with minimumHeight 0 are
		/// added in Awake and the rest in UnlockNextItem.
		/// </summary>
		private UnityScript.Lang.Array availableEnemies;
		private bool[] unlockedEnemies;
		/// <summary>
		/// Names of items that can sit on a branch, compared as strings in GenerateBranches:
		/// "Trampoline" and "Spring".
		/// </summary>
		private UnityScript.Lang.Array availableBranchItems;

		private string endScreenUnlockedItemsText="";
		private int numberOfThingsUnlocked=0;
		/// <summary>
		/// Cap on the end-screen list. Entries 1 to 4 are listed, the 5th becomes "...And More!",
		/// and later ones are dropped.
		/// </summary>
		private int maximumUnlockedThingsToList=5;
		
		/// <summary>
		/// FIFO queue of announcement strings. CheckAnnounceQueue shows one at a time.
		/// </summary>
		private UnityScript.Lang.Array announcementTexts;
		
		private bool liteVersion;

		/// <summary>
		/// Holds the off-screen warm-up instances from Start until Update destroys them when
		/// loading ends.
		/// </summary>
		private UnityScript.Lang.Array tempObject;
		private float countDownStartTime;
		private GameObject powerupInfoPopupObject;

		private string textToAnnounce;
		private bool unlockedSomething;
		private GameObject announcementTextObj;
		private announcementTextBehavior announcementTextScript;
		
		private GameObject treeCreated; 
		private GameObject branchJustCreated;
		private branchController_Script branchJustCreatedControlScript;

		/// <summary>
		/// The chance that a new platform run is dangerous rises from 3% to 40% as height climbs
		/// from 0 to heightEndPointForPercentages.
		/// </summary>
		private float lowChanceOfDangerPlatform=0.03f;
		private float highChanceOfDangerPlatform=0.4f;
		private float chanceOfMovingPlatform=0.5f;
		/// <summary>
		/// These three flags remember the type chosen for the current run of consecutive platforms,
		/// so a run keeps one kind. All are cleared when a branch is placed.
		/// </summary>
		private bool justCreatedMovingPlatform=false;
		private bool justCreatedBreakingPlatform=false;
		private bool justCreatedRegularPlatform=false;
		

		private float yRotation;
		private Vector3 creationPosition;
		private Vector3 creationScale;
		private GameObject objectCreated;
		
		/// <summary>
		/// Angular step, in degrees, between consecutive spiral branches. A new one lands between
		/// avoidance and variability degrees away from the last. Both ranges widen with height,
		/// from 30–45 at the bottom to 45–70 at 2500.
		/// </summary>
		private float lowAngleVariability=45;
		private float highAngleVariability=70;
		private float currentAngleVariability;
		private float lowAngleAvoidance=30;
		private float highAngleAvoidance=45;
		private float currentAngleAvoidance;
		/// <summary>
		/// Vertical gap range between consecutive spiral branches, in world units.
		/// </summary>
		private float minimumHeight=2.5f;
		private float maximumHeight=7.0f;
		private float lastCreatedAngle;
		private float lastCreatedHeight;
		private branchController_Script branchScript;
		private float randValue;

		private int j;
		
		private int numOtherStuffToCreate=1;

		float minYRot; float maxYRot; float yRotDiff; float newYRot;
		private float lowBranchPercent=0.2f; 
		private float highBranchPercent=0.8f;
		private float lowDetailObjPercent=0.17f; 
		private float highDetailObjPercent=0.77f;
		private float lowObstaclePercent=0.1f;
		private float highObstaclePercent=0.3f;
		/// <summary>
		/// All low/high percentages use height divided by this as the Mathf.Lerp factor. Lerp
		/// clamps to 0..1, so above 2500 the high values hold.
		/// </summary>
		private float heightEndPointForPercentages=2500; //height at which highPercent is at it's max
		
		/// <summary>
		/// Nuts and branch items only appear on spiral pieces above this height.
		/// </summary>
		private float minimumHeightForSpecialObject=20.0f;
		private float minimumHeightDifferenceForSpecialObject=5.0f;

		private float lowChanceOfCreatingPlatform=0.03f;
		private float highChanceOfCreatingPlatform=0.1f;
		/// <summary>
		/// Once a platform is placed, the next piece is also a platform with 80% chance, so
		/// platforms come in runs.
		/// </summary>
		private float chanceOfCreatingPlatformAfterPlatform=0.8f;
		private bool justCreatedPlatform=false;
		/// <summary>
		/// A nut group spawns when a random value exceeds 0.5, and a bonus item replaces it when
		/// the value exceeds 0.975.
		/// </summary>
		private float chanceOfCreatingNut=0.5f;
		private float chanceOfCreatingBonusItem=0.975f;
		/// <summary>
		/// Each extra stacked nut needs randValue + count*0.25 to stay below 1. Since randValue is
		/// already above 0.5, a group has one or two nuts.
		/// </summary>
		private float chanceOfMoreNuts=0.25f;
		private float minNutHeight=2.5f;
		private float maxNutHeight=6;
		private GameObject itemCreated;
		private int itemCreatedIndex;
		private float chanceOfCreatingBranchItem=0.09f;
		private float chanceOfCreatingSpecialNut=0.04f;
		private float randNutValue;
		private nutBehavior_Script createdNutScript;

		private int enemyIndexToCreate;

		private int b;
		private float yRotDifference;
		private int extraBranchesToCreate;
		/// <summary>
		/// Degrees kept empty at each edge of every slice when filler branches are spread across
		/// the back arc.
		/// </summary>
		private float angleOfSpaceBetweenExtraBranches=2.5f;
		/// <summary>
		/// Height below which obstacles with a nonzero spacingRequired may not spawn. It is raised
		/// after each one is placed.
		/// </summary>
		private float nextSpacedEnemyHeight;

		private GameObject createdNutLoss;
		private Vector3 randVector;

		private int nutsToLose;

		private int secondsPlayedCounter;
		private float secondsPlayedCounterStartTime;
		

		/// <summary>
		/// Assigns the same defaults as the field initializers. Unity deserialization runs
		/// afterwards and can replace the public ones with scene values.
		/// </summary>
		public _levelControl_Script () {
			liteTopHeight = 600;
			treeSectionHeight = 40;
			treeSectionRadius = 6;
			bonusItemsTimeLength = 20.0f;
			cameraOffset = new Vector3 (0, 6, 25);
			cameraHeightOffset = 4.0f;
			cameraSpecialModeHeightOffset = -4;
			cameraMaxLagHeight = 12.0f;
			cameraRotation = new Vector3 (0, 180, 0);
			endScreenCameraRotateSpeed = 6.0f;
			thunderstormTheme = 3;
			playerStartPosition = new Vector3 (0, 3, 7.7f);
			playerDistanceFromTree = 5.0f;
			cameraPositionMultiplier = 1.0f;
			firstBranchPosition = new Vector3 (0, 0, 6);
			musicOnLevel = 1.0f;
			soundEffectsOnLevel = 1.0f;
			item_RedShieldNut = 1;
			item_BlueShieldNut = 2;
			item_InvincibleNut = 3;
			item_LightningNut = 4;
			item_Spring = 5;
			maximumUnlockedThingsToList = 5;
			lowChanceOfDangerPlatform = 0.03f;
			highChanceOfDangerPlatform = 0.4f;
			chanceOfMovingPlatform = 0.5f;
			lowAngleVariability = 45;
			highAngleVariability = 70;
			lowAngleAvoidance = 30;
			highAngleAvoidance = 45;
			minimumHeight = 2.5f;
			maximumHeight = 7.0f;
			numOtherStuffToCreate = 1;
			lowBranchPercent = 0.2f;
			highBranchPercent = 0.8f;
			lowDetailObjPercent = 0.17f;
			highDetailObjPercent = 0.77f;
			lowObstaclePercent = 0.1f;
			highObstaclePercent = 0.3f;
			heightEndPointForPercentages = 2500;
			minimumHeightForSpecialObject = 20.0f;
			minimumHeightDifferenceForSpecialObject = 5.0f;
			lowChanceOfCreatingPlatform = 0.03f;
			highChanceOfCreatingPlatform = 0.1f;
			chanceOfCreatingPlatformAfterPlatform = 0.8f;
			chanceOfCreatingNut = 0.5f;
			chanceOfCreatingBonusItem = 0.975f;
			chanceOfMoreNuts = 0.25f;
			minNutHeight = 2.5f;
			maxNutHeight = 6;
			chanceOfCreatingBranchItem = 0.09f;
			chanceOfCreatingSpecialNut = 0.04f;
			angleOfSpaceBetweenExtraBranches = 2.5f;
		}
			
		/// <summary>
		/// Losing focus pauses and sets a flag. On regaining focus PauseGame is called once more,
		/// but PauseGame only acts in Normal mode, so an already paused game stays paused with its
		/// menu up.
		/// </summary>
		public virtual void OnApplicationFocus (bool hasFocus){
			if (!hasFocus) {
				PauseGame ();
				justLostFocus = true;
			} else {
				if (justLostFocus) {
					PauseGame ();
					justLostFocus = false;
				}
			}
		}
			
		/// <summary>
		/// Mirrors OnApplicationFocus for the app being suspended and resumed, using its own flag.
		/// </summary>
		public virtual void OnApplicationPause (bool paused)
		{
			if (paused) {
				PauseGame ();
				justGotPaused = true;
			} else {
				if (justGotPaused) {
					PauseGame ();
					justGotPaused = false;
				}
			}
		}	
			
		/*
		 * SETUP LEVEL START SCRRIPT PROCEDURES
		 */
			
		public virtual void Awake ()
		{
			// The loading screen covers the scene while setup runs. Update hides it when Loading
			// ends.
			loadingScreen.enabled = true;
			announcementTexts = new UnityScript.Lang.Array ();

			currentTheme = PlayerPrefs.GetInt ("theme");
			// Any stored value other than 1 counts as the full version.
			liteVersion = (PlayerPrefs.GetInt ("lite_version") == 1) ? true : false;

			//THESE VALUES USED TO UNLOCK NUTS, BRANCH ITEMS, GUARDIANS
			unlockHeight_Trampoline = PlayerPrefs.GetInt ("unlockHeight_Trampoline");
			unlockHeight_RedShieldNut = PlayerPrefs.GetInt ("unlockHeight_RedShieldNut");
			unlockHeight_BlueShieldNut = PlayerPrefs.GetInt ("unlockHeight_BlueShieldNut");
			unlockHeight_InvincibleNut = PlayerPrefs.GetInt ("unlockHeight_InvincibleNut");
			unlockNumberEnemiesKilled_LightningNut = PlayerPrefs.GetInt ("unlockNumberEnemiesKilled_LightningNut");
			unlockNumberNuts_Spring = PlayerPrefs.GetInt ("unlockNumberNuts_Spring");
			// Sizes unlockedItems. The fixed indices up to item_Spring (5) are read below, so this
			// must be at least 6.
			numberOfUnlockableItems = PlayerPrefs.GetInt ("numberOfUnlockableItems");
			
			goldenNutsCollected = 0; //how many collected this run

			numberOfEnemiesKilled = PlayerPrefs.GetInt ("enemies_killed");
			
			nextHeightToUnlockSomething = 0; //stores the next height where something can be unlocked

			//WHICH ITEMS (above) HAVE BEEN UNLOCKED SO FAR
			unlockedItems = new bool[numberOfUnlockableItems];
			// An item counts as unlocked when its stored value is positive. A missing key reads as
			// 0, so it counts as locked.
			for (i=0; i<numberOfUnlockableItems; ++i) {
				if (PlayerPrefs.GetInt ("unlockable"+i) > 0) {
					unlockedItems [i] = true;
				} else {
					unlockedItems [i] = false;
				}
			}
			
			availableNuts = new UnityScript.Lang.Array ();
			availableEnemies = new UnityScript.Lang.Array ();
			// This loop marks enemies with minimumHeight 0 as available at once. For the others,
			// it records the smallest minimum height as the first unlock threshold.
			unlockedEnemies=new bool[obstacle.Length];
			availableBranchItems = new UnityScript.Lang.Array ();
			
			//hard coded first levels
			for (i=0; i<obstacle.Length; ++i) {
				if (obstacle [i].minimumHeight == 0) {
					availableEnemies.Push (i);
					unlockedEnemies[i]=true;
				} else {
					unlockedEnemies[i]=false;
					if (nextHeightToUnlockSomething == 0) {
						nextHeightToUnlockSomething = obstacle [i].minimumHeight;
					} else {
						if (obstacle [i].minimumHeight < nextHeightToUnlockSomething) {
							nextHeightToUnlockSomething = obstacle [i].minimumHeight;
						}
					}
				}
			}
			
			//check unlocks
			if (unlockedItems [item_Trampoline]) {
				availableBranchItems.Push ("Trampoline");
			} else { //work out next height to unlock something
				if (unlockHeight_Trampoline < nextHeightToUnlockSomething) {
					nextHeightToUnlockSomething = unlockHeight_Trampoline;
				}
			}

			if (unlockedItems [item_Spring]) {
				availableBranchItems.Push ("Spring");
			}
			
			if (unlockedItems [item_RedShieldNut]) {
				availableNuts.Push ("REDSHIELD");
			} else { //work out next height to unlock something
				if (unlockHeight_RedShieldNut < nextHeightToUnlockSomething) {
					nextHeightToUnlockSomething = unlockHeight_RedShieldNut;
				}
			}
			
			if (unlockedItems [item_BlueShieldNut]) {
				availableNuts.Push ("BLUESHIELD");
			} else { //work out next height to unlock something
				if (unlockHeight_BlueShieldNut < nextHeightToUnlockSomething) {
					nextHeightToUnlockSomething = unlockHeight_BlueShieldNut;
				}
			}
			
			if (unlockedItems [item_InvincibleNut]) {
				availableNuts.Push ("INVINCIBLE");
			} else { //work out next height to unlock something
				if (unlockHeight_InvincibleNut < nextHeightToUnlockSomething) {
					nextHeightToUnlockSomething = unlockHeight_InvincibleNut;
				}
			}
			
			if (unlockedItems [item_LightningNut]) {
				availableNuts.Push ("LIGHTNING");
			}
			
			endScreenUnlockedItemsText = "";
			numberOfThingsUnlocked=0;

			highScoreValue=PlayerPrefs.GetFloat("high_score");
			// The ring and the later "New High Score" announcement only appear when the stored
			// score exceeds 40.
			if (highScoreValue>40) {
				shouldAnnounceHighScore=true;
				highScoreRingCreated=(GameObject)Instantiate(highScoreRing, new Vector3(0, highScoreValue, 0), Quaternion.identity);
				highScoreSpinScript=(spinBehavior)highScoreRingCreated.GetComponent(typeof(spinBehavior));
				
			} else {
				shouldAnnounceHighScore=false;
			}
			
			mainCameraTransform = mainCamera.transform;
			cameraScript = (_cameraControl_Script)mainCamera.GetComponent ("_cameraControl_Script");
			mainCameraAudio = (AudioListener)mainCamera.GetComponent ("AudioListener");
			
			//set camera start pos
			cameraWantedPosition = new Vector3 (playerStartPosition.x, playerStartPosition.y, treeSectionRadius + playerDistanceFromTree + cameraOffset.z);
			cameraScript.SetRotation (new Vector3 (0, 180, 0));
			cameraScript.SetNewPosition (cameraWantedPosition);
			cameraScript.SetNewWantedPosition (cameraWantedPosition);
			
			//set main character position
			playerStartPosition.z = treeSectionRadius + playerDistanceFromTree;
			playerCharacter = (GameObject)Instantiate (mainChar, playerStartPosition, Quaternion.identity);
			playerControllerScript = (_playerControl_Script)playerCharacter.GetComponent ("_playerControl_Script");
			playerTransform = playerCharacter.transform;
			playerRigidbody = playerCharacter.GetComponent<Rigidbody>();
			playerControllerScript.SetThemeClass (levelTheme [currentTheme]);
			// The displayed height stays 0 until the player rises above 9, and the camera aim
			// starts at 9 - 4 = 5.
			playerMaxHeight = 9;
			
			//place first branch
			objectCreated = CreateBranch (firstBranchPosition, Quaternion.identity, new Vector3 (1, 1, 1));
			branchJustCreatedControlScript = (branchController_Script)objectCreated.GetComponent (typeof(branchController_Script));
			branchJustCreatedControlScript.SetYRotation (0);
			
			//place branch to left of first branch
			yRotation = -1.0f * (lowAngleAvoidance);
			creationPosition.x = treeSectionRadius * Mathf.Sin (yRotation * Mathf.Deg2Rad);
			creationPosition.y = firstBranchPosition.y + Random.Range (1, 3);
			creationPosition.z = treeSectionRadius * Mathf.Cos (yRotation * Mathf.Deg2Rad);
			creationScale = new Vector3 (Random.Range (0.75f, 1.1f), Random.Range (0.75f, 1.25f), Random.Range (0.75f, 1.1f));
			objectCreated = CreateBranch (creationPosition, Quaternion.Euler (0, yRotation, 0), creationScale);
			branchJustCreatedControlScript = (branchController_Script)objectCreated.GetComponent (typeof(branchController_Script));
			branchJustCreatedControlScript.SetYRotation (yRotation);
			
			//place branch directly after first branch
			yRotation = lowAngleAvoidance;
			creationPosition.x = treeSectionRadius * Mathf.Sin (yRotation * Mathf.Deg2Rad);
			creationPosition.y = firstBranchPosition.y + Random.Range (1, 3);
			creationPosition.z = treeSectionRadius * Mathf.Cos (yRotation * Mathf.Deg2Rad);
			creationScale = new Vector3 (Random.Range (0.75f, 1.1f), Random.Range (0.75f, 1.25f), Random.Range (0.75f, 1.1f));
			// The right-hand branch becomes lastCreatedBranch, so the spiral grows from its angle
			// and height.
			lastCreatedBranch = objectCreated = CreateBranch (creationPosition, Quaternion.Euler (0, yRotation, 0), creationScale);
			branchJustCreatedControlScript = (branchController_Script)objectCreated.GetComponent (typeof(branchController_Script));
			branchJustCreatedControlScript.SetYRotation (yRotation);
			
			//create a tree
			CreateTree (levelTheme [currentTheme], -treeSectionHeight);
			CreateTree (levelTheme [currentTheme], 0);
			
			// A lite run ends at the tree top, dressed in the theme's bark and lite leaves.
			if (liteVersion) {
				GameObject treeTop = (GameObject)Instantiate (liteTreeTop, new Vector3 (0, liteTopHeight, 0), Quaternion.identity);
				((tree_top_for_lite_version_behavior)treeTop.GetComponent (typeof(tree_top_for_lite_version_behavior))).SetMaterials (
					levelTheme [currentTheme].treeSectionMaterial [0], levelTheme [currentTheme].liteTreeTopLeafMaterial);
			}
			
			//set gui text
			onScreenGUIScript.SetHeight (0);
			onScreenGUIScript.SetNuts (0);
			playerLastHeight = 0;
			numNuts = 0; //how many nuts have been collected so far

			// Fills branches up to one section height (40) above the last branch, and places the
			// golden nut 240 to 400 units up.
			CreateMoreBranches (0);
			CreateGoldenNut (0);

			
			// The next section is created at 40 once the camera rises past 20.
			nextCameraHeight = treeSectionHeight - 20;
			nextTreeHeightToCreate = treeSectionHeight;
			
			RenderSettings.skybox = levelTheme [currentTheme].themeSkybox;
			
			//set environment
			if (currentTheme == thunderstormTheme) {
				environmentalParticleEmitter.Stop ();
				environmentalParticleEmitter.Clear ();
				environmentalRainParticleEmitter.Play ();
				forestAudioSource.clip = stormyForestAudioClip;
			} else {
				environmentalParticleEmitter.GetComponent<Renderer>().material = 
					levelTheme [currentTheme].environmentalParticleMaterial;
				environmentalParticleEmitter.Play ();
				environmentalRainParticleEmitter.Stop ();
				environmentalRainParticleEmitter.Clear ();
				forestAudioSource.clip = forestAudioClip;
			}
			
			//start playing forest background sound
			forestAudioSource.Play ();
			
			//GET USER SETTINGS FOR SOUND EFFECTS
			if (PlayerPrefs.GetInt ("sound_effects_on") == 1) {
				// Setting these re-saves the preferences and broadcasts SetVolume to all active
				// objects.
				EnableSoundEffects (true);
			} else {
				EnableSoundEffects (false);
			}
			
			//GET USER SETTINGS FOR MUSIC
			if (PlayerPrefs.GetInt ("music_on") == 1) {
				EnableMusic (true);
			} else {
				EnableMusic (false);
			}
			
			gameStartTime = Time.realtimeSinceStartup;
			gameIsPausable = false;
			specialModeEndTime=-100.0f;
			
			// Global audio stays muted until Loading ends, so the warm-up sounds in Start are not
			// heard.
			AudioListener.volume = 0.0f;
		}
		
		public virtual void Start ()
		{
			// Instantiates one copy of every prefab far off-screen so each is loaded before play.
			// Update destroys them after the loading delay.
			Vector3 junkTempVector=new Vector3 (9999, 9999, 9999); //put objects off-screen
			tempObject=new UnityScript.Lang.Array();
		
			//these need to be created to get them compiled in WebGL
			tempObject.Push(Instantiate (announcementTextGUI, junkTempVector, Quaternion.identity));
			tempObject.Push(Instantiate (trampoline, junkTempVector, Quaternion.identity));
			tempObject.Push(Instantiate (springObj, junkTempVector, Quaternion.identity));
			tempObject.Push(Instantiate (nut, junkTempVector, Quaternion.identity));
			//bonusItems not needed
			tempObject.Push(Instantiate (nutLoss, junkTempVector, Quaternion.identity));
			for (i=0; i<treeSection.Length; ++i) {
				tempObject.Push(Instantiate (treeSection [i], junkTempVector, Quaternion.identity));
			}
			for (i=0; i<branch.Length; ++i) {
				tempObject.Push(Instantiate (branch [i], junkTempVector, Quaternion.identity));
			}
			for (i=0; i<platforms.Length; ++i) {
				tempObject.Push(Instantiate (platforms [i], junkTempVector, Quaternion.identity));
			}
			for (i=0; i<movingPlatforms.Length; ++i) {
				tempObject.Push(Instantiate (movingPlatforms [i], junkTempVector, Quaternion.identity));
			}
			for (i=0; i<breakingPlatforms.Length; ++i) {
				tempObject.Push(Instantiate (breakingPlatforms [i], junkTempVector, Quaternion.identity));
			}
			for (i=0; i<levelTheme[currentTheme].levelDetailObject.Length; ++i) {
				tempObject.Push(Instantiate (levelTheme[currentTheme].levelDetailObject [i], junkTempVector, Quaternion.identity));
			}
			for (i=0; i<obstacle.Length; ++i) {
				tempObject.Push(Instantiate (obstacle [i].enemyObject, junkTempVector, Quaternion.identity));
			}

			// Each thunder clip is played once while audio is muted. Update stops the controller
			// when loading finishes.
			for (i = 0; i < thunderAudioController.thunderSFXClips.Length; ++i) {
				thunderAudioController.PlayThunder(thunderAudioController.thunderSFXClips[i]);
			}
			
			//PLAY MUSIC PLEASE
			musicAudioSource.clip = musicTracks[Random.Range(0, musicTracks.Length)];
			musicAudioSource.loop = true;
			musicAudioSource.Play();

			gameMode = possibleGameModes.Loading;
			// Play time begins counting from here. The counter only advances while Update runs in
			// Normal mode.
			ResetSecondsPlayedCounter();
		}
		
		public virtual void Update ()
		{
			if (gameMode==possibleGameModes.Loading) {
				// Real time is used because Time.timeScale may be zero. Once 0.3 seconds have
				// passed, the warm-up objects are removed, pausing is allowed, audio is unmuted
				// and a fade-in starts.
				if (Time.realtimeSinceStartup > gameStartTime + 0.3f) { //wait a little in case it takes time to display first frame
					for (i=0; i<tempObject.length; ++i) {
						Destroy ((Object)tempObject[i]);
					}
					thunderAudioController.Stop ();
					tempObject=new UnityScript.Lang.Array();
					gameIsPausable = true;
					gameMode = possibleGameModes.Normal;
					AudioListener.volume = 1.0f;
					loadingScreen.enabled = false;
					Instantiate (fadeFromWhiteGUI, Vector3.zero, Quaternion.identity); //where it first appears
				}
			}
			
			if (gameMode==possibleGameModes.Normal) {
				//CALCULATE CAMERA POSITION
				//base player position and tree
				cameraWantedPosition.x=(cameraOffset.z+treeSectionRadius) 
					* Mathf.Sin ((playerControllerScript.GetPlayerAngle()) * Mathf.Deg2Rad);
				cameraWantedPosition.z=(cameraOffset.z+treeSectionRadius) 
					* Mathf.Cos ((playerControllerScript.GetPlayerAngle()) * Mathf.Deg2Rad);

				//GET MAX HEIGHT MAIN CHAR HAS REACHED
				if (playerTransform.position.y > playerMaxHeight) {
					playerMaxHeight = playerTransform.position.y;
					onScreenGUIScript.SetHeight (playerMaxHeight);
					
				} 
				//move camera higher or lower based on special ability, or if there's no special ability - back to norm
				if (playerControllerScript.GetSpecialMode()==string.Empty || playerControllerScript.GetSpecialMode()=="INVINCIBLE") {
					if (Time.time <= specialModeEndTime + 1) {
						cameraWantedPosition.y=playerMaxHeight-Mathf.Lerp (cameraSpecialModeEndHeightOffset, cameraHeightOffset, (Time.time - specialModeEndTime)*4);
					} else {
						cameraWantedPosition.y=playerMaxHeight-cameraHeightOffset;
					}
				} else {
					cameraWantedPosition.y=playerMaxHeight-Mathf.Lerp(cameraSpecialModeHeightOffset, cameraSpecialModeEndHeightOffset, (Time.time-playerControllerScript.GetSpecialModeStartTime())/playerControllerScript.GetSpecialModeLength());
					cameraWantedPosition+=new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f)); //shake the camera
				}
				
				// The camera is moved at once in x and z but keeps its current y. The full target
				// goes to SetNewWantedPosition.
				cameraScript.SetNewPosition (cameraWantedPosition.x, mainCameraTransform.position.y, cameraWantedPosition.z);
				cameraScript.SetNewWantedPosition(cameraWantedPosition);
				cameraScript.SetRotation (new Vector3 (0, playerControllerScript.GetPlayerAngle () + 180.0f, 0));

				// Keeps the branch spiral generated a full section above the camera, which is 80
				// above the camera top once GenerateBranches adds its own section height.
				CreateMoreBranches (mainCameraTransform.position.y + treeSectionHeight);

				// Each time the camera passes the threshold, one section is built and both markers
				// advance by 40. A section at height h is created when the camera passes h - 20.
				if (mainCameraTransform.position.y>nextCameraHeight) {
					CreateTree (levelTheme [currentTheme], nextTreeHeightToCreate);
					nextTreeHeightToCreate += treeSectionHeight;
					nextCameraHeight += treeSectionHeight;
				}
				
				if (playerMaxHeight>=nextHeightToUnlockSomething) {
					UnlockNextItem(); //check if there are any other items to unlock
				}
				
				// The announcement and fireworks fire once per run. The ring is matched to the
				// high-score ring's current spin angle and parented to it, so it turns with that
				// ring.
				if (playerMaxHeight>highScoreValue) {
					if (shouldAnnounceHighScore) {
						shouldAnnounceHighScore=false;
						Announce ("New High Score!!!");
						fireworksRingCreated=(GameObject)Instantiate(fireworksRing, new Vector3(0, highScoreValue, 0), Quaternion.Euler(0, highScoreSpinScript.GetAngle(), 0));
						fireworksRingCreated.transform.parent=highScoreRingCreated.transform;
						fireworksRingScript=(fireworks_ring_behavior)fireworksRingCreated.GetComponent(typeof(fireworks_ring_behavior));
						fireworksRingScript.SetTargetTransform(mainCameraTransform);
						
						fireworksAudioSource.time=0;
						fireworksAudioSource.Play();
					}
				} 
				
				CheckAnnounceQueue ();
				UpdateSecondsPlayedCounter();
				
			} else if (gameMode==possibleGameModes.EndScreen) {
				endScreenCameraRotation += endScreenCameraRotateSpeed*Time.deltaTime;
				cameraWantedPosition.x=(cameraOffset.z+treeSectionRadius) * Mathf.Sin (endScreenCameraRotation * Mathf.Deg2Rad);
				cameraWantedPosition.z=(cameraOffset.z+treeSectionRadius) * Mathf.Cos (endScreenCameraRotation * Mathf.Deg2Rad);
				cameraScript.SetNewPosition (cameraWantedPosition);
				cameraScript.SetRotation (new Vector3 (0, endScreenCameraRotation + 180.0f, 0));
			} else if (gameMode==possibleGameModes.Paused) {
				// While paused nothing runs. Resuming goes through UnPauseGame, which enters the
				// countdown.
				return; //do nothing here because the pause menu creates the countdown
			} else if (gameMode==possibleGameModes.CountDown) {
				// Measured in real time because the countdown runs with Time.timeScale at 0. After
				// 3 seconds play resumes.
				if (Time.realtimeSinceStartup-countDownStartTime>=3) {
					ExitCountDown();
				}
			}
		}
		
		/*
		 * SUPPORTING PROCEDURES
		 */
		
		public virtual void EnterCountDown () //call this when starting a countdown
		{
			// Freezes time and hides the pause button for the countdown. ExitCountDown restores
			// both and returns to Normal.
			countdownScript.Activate ();
			countDownStartTime = Time.realtimeSinceStartup;
			gameMode = possibleGameModes.CountDown;
			Time.timeScale = 0.0f;
			pauseButtonGUI.enabled = false;
		}
		
		public virtual void ExitCountDown () //call this to release the game when the countdown stops
		{
			gameMode = possibleGameModes.Normal;
			Time.timeScale = 1.0f;
			pauseButtonGUI.enabled = true;
		}

		/// <summary>
		/// Freezes the game behind a text popup. The popup is given this object to notify, and the
		/// close path goes through InfoPopupClosed and then the countdown.
		/// </summary>
		public virtual void CreateInfoPopup(string textToSay)
		{
			GameObject infoPopupCreated=(GameObject)Instantiate(infoPopup, Vector3.zero, Quaternion.identity);
			InfoPopup infoPopupScript=(InfoPopup)infoPopupCreated.GetComponent(typeof(InfoPopup));
			infoPopupScript.SetText(textToSay);
			infoPopupScript.SetObjectToNotify(gameObject);
			Time.timeScale = 0.0f;
			pauseButtonGUI.enabled = false;			
		}

		public virtual void InfoPopupClosed ()
		{
			EnterCountDown();
		}
		
		public virtual void ShowPowerupInfo ()
		{
			// Spawns the powerup help image, with z far out in front. It is frozen like the info
			// popup, and ClosePowerupInfo destroys it and starts the countdown.
			powerupInfoPopupObject=(GameObject)Instantiate (powerupInfoGUIPrefab, new Vector3(0.5f, 0.5f, 9999), Quaternion.identity); //could use any value 0 to 1 for x and y
			GUITexture powerupInfoPopupTexture=(GUITexture)powerupInfoPopupObject.GetComponent(typeof(GUITexture));
			EvButton powerupInfoPopupScript=(EvButton)powerupInfoPopupObject.GetComponent(typeof(EvButton));
			powerupInfoPopupScript.SetObjectToNotify(gameObject);
			
			//find user handedness
			if (PlayerPrefs.GetInt("right_handed", 1)!=0) { //if its not righty, or not set, it defaults to righty
				powerupInfoPopupTexture.texture=powerupInfoRightyTexture;
			} else {
				powerupInfoPopupTexture.texture=powerupInfoLeftyTexture;
			}
			
			Time.timeScale=0.0f;
			pauseButtonGUI.enabled=false;
		}
		
		public virtual void ClosePowerupInfo ()
		{
			Destroy(powerupInfoPopupObject);
			EnterCountDown();
		}
		
		/// <summary>
		/// Runs when the max height reaches the pending threshold, or from AddNuts or
		/// AddToKilledEnemies. It unlocks everything now earned, persists the flags, rebuilds the
		/// next threshold from what is still locked, and queues one combined announcement.
		/// </summary>
		public virtual void UnlockNextItem ()
		{
			textToAnnounce = "You've Unlocked\n";
			unlockedSomething=false;
			nextHeightToUnlockSomething=0;
			
			// Enemies whose minimumHeight is below the max height are added once. Every other
			// entry, including ones already unlocked, feeds the minimum used as the next
			// threshold.
			for (i=0;i<obstacle.Length;++i) {
				if (!unlockedEnemies[i] && obstacle [i].minimumHeight < playerMaxHeight) {
					availableEnemies.Push (i);
					unlockedEnemies[i]=true;
				} else {
					if (nextHeightToUnlockSomething == 0) {
						nextHeightToUnlockSomething = obstacle [i].minimumHeight;
					} else {
						if (obstacle [i].minimumHeight < nextHeightToUnlockSomething) {
							nextHeightToUnlockSomething = obstacle [i].minimumHeight;
						}
					}
				}
			}
			
			// Spring unlocks by collected nuts (numNuts) rather than height, so it never feeds the
			// threshold.
			if (!unlockedItems [item_Spring]) {
				if (numNuts>=unlockNumberNuts_Spring) {
					availableBranchItems.Push ("Spring");
					unlockedItems [item_Spring] = true;
					PlayerPrefs.SetInt ("unlockable" + item_Spring, 1);
					
					textToAnnounce += "The Spring!";
					AddEndScreenUnlockedItemsText("The Spring");
					unlockedSomething=true;
				} 
			}
			
			// Height-based items unlock when their stored height is at or below the max height.
			// Otherwise they may lower the next threshold.
			if (!unlockedItems [item_RedShieldNut] && unlockHeight_RedShieldNut <= playerMaxHeight) {
				availableNuts.Push ("REDSHIELD");
				unlockedItems [item_RedShieldNut] = true;
				PlayerPrefs.SetInt ("unlockable" + item_RedShieldNut, 1);
				
				textToAnnounce += "Red Fire Nut!";
				AddEndScreenUnlockedItemsText("Red Fire Nut");
				unlockedSomething=true;
			} else { //work out next height to unlock something
				if (unlockHeight_RedShieldNut < nextHeightToUnlockSomething) {
					nextHeightToUnlockSomething = unlockHeight_RedShieldNut;
				}
			}
			
			if (!unlockedItems [item_InvincibleNut] && unlockHeight_InvincibleNut <= playerMaxHeight) {
				availableNuts.Push ("INVINCIBLE");
				unlockedItems [item_InvincibleNut] = true;
				PlayerPrefs.SetInt ("unlockable" + item_InvincibleNut, 1);
				
				textToAnnounce += "Invincible Nut!";
				AddEndScreenUnlockedItemsText("Invincible Nut");
				unlockedSomething=true;
			} else { //work out next height to unlock something
				if (unlockHeight_InvincibleNut < nextHeightToUnlockSomething) {
					nextHeightToUnlockSomething = unlockHeight_InvincibleNut;
				}
			}
			
			// Lightning unlocks by the persisted total of enemies killed, so it also leaves the
			// threshold unchanged.
			if (!unlockedItems [item_LightningNut]) {
				if (numberOfEnemiesKilled>=unlockNumberEnemiesKilled_LightningNut) {
					availableNuts.Push ("LIGHTNING");
					unlockedItems [item_LightningNut] = true;
					PlayerPrefs.SetInt ("unlockable" + item_LightningNut, 1);

					textToAnnounce += "Lightning Nut!";
					AddEndScreenUnlockedItemsText("Lightning Nut");
					unlockedSomething=true;
				} 
			}
			
			if (!unlockedItems [item_Trampoline] && unlockHeight_Trampoline <= playerMaxHeight) {
				availableBranchItems.Push ("Trampoline");
				unlockedItems [item_Trampoline] = true;
				PlayerPrefs.SetInt ("unlockable" + item_Trampoline, 1);
				
				textToAnnounce += "The Trampoline!";
				AddEndScreenUnlockedItemsText("The Trampoline");
				unlockedSomething=true;
			} else { //work out next height to unlock something
				if (unlockHeight_Trampoline < nextHeightToUnlockSomething) {
					nextHeightToUnlockSomething = unlockHeight_Trampoline;
				}
			}
			
			if (!unlockedItems [item_BlueShieldNut] && unlockHeight_BlueShieldNut <= playerMaxHeight) {
				availableNuts.Push ("BLUESHIELD");
				unlockedItems [item_BlueShieldNut] = true;
				PlayerPrefs.SetInt ("unlockable" + item_BlueShieldNut, 1);
				
				textToAnnounce += "Blue Fire Nut!";
				AddEndScreenUnlockedItemsText("Blue Fire Nut");
				unlockedSomething=true;
			} else { //work out next height to unlock something
				if (unlockHeight_BlueShieldNut < nextHeightToUnlockSomething) {
					nextHeightToUnlockSomething = unlockHeight_BlueShieldNut;
				}
			}
			
			// Several unlocks in one call are joined into one message after the "You've Unlocked"
			// line. The fireworks ring is spawned at camera height and faces the camera.
			if (unlockedSomething) {
				Announce (textToAnnounce);

				fireworksRingCreated=(GameObject)Instantiate(fireworksRing, new Vector3(0, mainCameraTransform.position.y, 0), Quaternion.identity);
				fireworksRingScript=(fireworks_ring_behavior)fireworksRingCreated.GetComponent(typeof(fireworks_ring_behavior));
				fireworksRingScript.SetParticleModes(false, true);
				fireworksRingScript.SetTargetTransform(mainCameraTransform);
				
				fireworksAudioSource.time=0;
				fireworksAudioSource.Play();
			}
		}
		
		public virtual void AddEndScreenUnlockedItemsText(string newText)
		{
			// The count is raised before checking. With the cap at 5, the fifth call appends
			// "...And More!" and later calls add nothing.
			++numberOfThingsUnlocked;
			if (numberOfThingsUnlocked<maximumUnlockedThingsToList) {
				endScreenUnlockedItemsText=endScreenUnlockedItemsText+newText+"\n";
			} else if (numberOfThingsUnlocked == maximumUnlockedThingsToList) {
				endScreenUnlockedItemsText=endScreenUnlockedItemsText+"...And More!\n";
			}
		}
		
		public virtual void Announce(string theText) {
			announcementTexts.Push (theText);
		}

		public virtual void CheckAnnounceQueue() {
			if (announcementTexts.length > 0) {
				// A destroyed announcement object tests false through Unity's object comparison,
				// so the next queued text shows only after the previous one is gone.
				if (!announcementTextObj) { //previous one's not still on screen
					announcementTextObj=(GameObject)Instantiate(announcementTextGUI, Vector3.zero, Quaternion.identity);
					announcementTextScript=(announcementTextBehavior)announcementTextObj.GetComponent(typeof(announcementTextBehavior));
					announcementTextScript.SetText((string)announcementTexts.Shift());
				}
			}
		}
		
		public virtual void AnnouncePowerupLength (string powerupMessage)
		{
			// Forwards the message to the powerup length display.
			PowerupLengthController.Announce(powerupMessage); //note: powerupLengthController is wrapped in this object
		}

		public virtual void PauseGame () //shows pause menu
		{
			// Ignored before loading ends and outside Normal mode, so repeated calls while paused
			// change nothing.
			if (gameIsPausable) {
				if (gameMode == possibleGameModes.Normal) {
					gameMode = possibleGameModes.Paused;
					pauseMenuScript.ShowMenu ();
					AudioListener.pause = true;
					AudioListener.volume = 0.0f;
					Time.timeScale = 0.0f;
					pauseButtonGUI.enabled = false;
				}
			}
		}
		
		/// <summary>
		/// Freezes the game like PauseGame but without the pause menu and without
		/// AudioListener.pause; only the volume is zeroed.
		/// </summary>
		public virtual void SetGameModePaused ()
		{
			if (gameIsPausable) {
				if (gameMode == possibleGameModes.Normal) {
					gameMode = possibleGameModes.Paused;
					AudioListener.volume = 0.0f;
					Time.timeScale = 0.0f;
					pauseButtonGUI.enabled = false;
				}
			}
		}

		public virtual void UnPauseGame () //releases time from pause state
		{

			// Does not resume at once. It starts the 3 second countdown and only restores audio
			// now.
			EnterCountDown ();
			AudioListener.pause = false;
			AudioListener.volume = 1.0f;
		}

		public virtual void SetSound (bool soundOn)
		{
			if (soundOn) {
				PlayerPrefs.SetInt ("sound", 1);
			} else {
				PlayerPrefs.SetInt ("sound", 0);
			}
		}
		
		/// <summary>
		/// Records the end time. Update uses it to blend the camera back down to its normal offset
		/// over the next 0.25 seconds.
		/// </summary>
		public virtual void EndSpecialMode() //resets camera back to normal after x seconds has elapsed
		{
			specialModeEndTime=Time.time;
		}
		
		public virtual void CreateInitialBranches()
		{
		}
		
		/// <summary>
		/// Builds one section from a random prefab at the given height with a random bark material
		/// from the current theme. The themeClass argument is not read; levelTheme[currentTheme] is
		/// used instead.
		/// </summary>
		public virtual void CreateTree(Theme themeClass, float heightToCreate)
		{
			treeCreated=(GameObject)Instantiate(treeSection[Random.Range(0, treeSection.Length)], new Vector3(0, heightToCreate, 0), Quaternion.identity);
			treeCreated.GetComponent<Renderer>().material=
				levelTheme[currentTheme].treeSectionMaterial[
				Random.Range(0, levelTheme[currentTheme].treeSectionMaterial.Length)];
		}

		public virtual void CreateMoreBranches (float currentHeight)
		{
			GenerateBranches (levelTheme[currentTheme], currentHeight);
		}

		public virtual GameObject CreateBranch(Vector3 pos, Quaternion rot, Vector3 scale)
		{
			// Picks a random branch prefab and gives it random leaf-ball and bark materials from
			// the current theme.
			branchJustCreated=(GameObject)Instantiate (branch[Random.Range(0, branch.Length)], pos, rot);
			branchJustCreated.transform.localScale=scale;
			branchJustCreatedControlScript=(branchController_Script)branchJustCreated.GetComponent(typeof(branchController_Script));
			branchJustCreatedControlScript.SetLeavesBallMaterial(levelTheme[currentTheme].branchLeafBallMaterial[Random.Range(0, levelTheme[currentTheme].branchLeafBallMaterial.Length)]);
			branchJustCreatedControlScript.SetBranchMaterial(levelTheme[currentTheme].branchBarkMaterial[Random.Range(0, levelTheme[currentTheme].branchBarkMaterial.Length)]);
			return branchJustCreated;
		}

		/// <summary>
		/// Platform type is fixed per run. If a run is already moving, breaking or regular, the
		/// same kind is reused. Otherwise one is rolled: a danger roll (3% at height 0, 21.5% at
		/// 1250, 40% from 2500) picks moving or breaking evenly, else a regular platform.
		/// </summary>
		public virtual GameObject CreatePlatform(Vector3 pos, Quaternion rot, Vector3 scale)
		{
			if (justCreatedMovingPlatform) {
				branchJustCreated=(GameObject)Instantiate (movingPlatforms[Random.Range(0, movingPlatforms.Length)], pos, rot);
			} else if (justCreatedBreakingPlatform) {
				branchJustCreated=(GameObject)Instantiate (breakingPlatforms[Random.Range(0, breakingPlatforms.Length)], pos, rot);
			} else if (justCreatedRegularPlatform) {
				branchJustCreated=(GameObject)Instantiate (platforms[Random.Range(0, platforms.Length)], pos, rot);
			} else {
				if (Random.value < Mathf.Lerp(lowChanceOfDangerPlatform, highChanceOfDangerPlatform, (pos.y)/heightEndPointForPercentages)) {
					if (Random.value < chanceOfMovingPlatform) {
						branchJustCreated=(GameObject)Instantiate (movingPlatforms[Random.Range(0, movingPlatforms.Length)], pos, rot);
						justCreatedMovingPlatform=true;
					} else {
						branchJustCreated=(GameObject)Instantiate (breakingPlatforms[Random.Range(0, breakingPlatforms.Length)], pos, rot);
						justCreatedBreakingPlatform=true;
					}
				} else {
					branchJustCreated=(GameObject)Instantiate (platforms[Random.Range(0, platforms.Length)], pos, rot);
					justCreatedRegularPlatform=true;
				}
			}
			branchJustCreated.transform.localScale=scale;
			branchJustCreatedControlScript=(branchController_Script)branchJustCreated.GetComponent(typeof(branchController_Script));
			// Theme 0 keeps the prefab's own platform leaves. Other themes swap in a random leaf
			// particle material.
			if (currentTheme>0) { //leave base platform how it is so it can be flamed
				branchJustCreatedControlScript.SetPlatformLeavesMaterial(levelTheme[currentTheme].branchLeafParticleMaterial[Random.Range(0, levelTheme[currentTheme].branchLeafParticleMaterial.Length)]);
			}
			return branchJustCreated;
		}

		/// <summary>
		/// Extends the spiral one piece at a time until the last piece is a section height above
		/// the requested height. Each step picks an angle and height from the last piece, then
		/// places a branch or a platform. It may add nuts or a branch item, and then either an
		/// obstacle or a few filler pieces on the arc behind.
		/// </summary>
		public virtual void GenerateBranches(Theme themeClass, float heightToCreate) //level number affects percentages of stuff
		{
			while (lastCreatedBranch.transform.position.y < heightToCreate + treeSectionHeight) {
				branchScript = (branchController_Script)lastCreatedBranch.GetComponent (typeof(branchController_Script));
				lastCreatedAngle = branchScript.GetYRotation ();
				lastCreatedHeight = lastCreatedBranch.transform.position.y;
				
				// At last height 1250 the factor is 0.5, so the step lies 37.5 to 57.5 degrees
				// from the last angle.
				currentAngleVariability=Mathf.Lerp(lowAngleVariability, highAngleVariability, lastCreatedHeight/heightEndPointForPercentages);
				currentAngleAvoidance=Mathf.Lerp(lowAngleAvoidance, highAngleAvoidance, lastCreatedHeight/heightEndPointForPercentages);
				
				//determine angle for branch to be created at
				if (playerControllerScript.GetSpecialMode() == "BLUESHIELD" || playerControllerScript.GetSpecialMode() == "REDSHIELD") {
					if (lastCreatedAngle > playerControllerScript.GetPlayerAngle ()) { //last created angle is left of the player
						yRotation = Random.Range (lastCreatedAngle - currentAngleVariability, lastCreatedAngle - currentAngleAvoidance);
					} else { //last created angle is right of the player
						yRotation = Random.Range (lastCreatedAngle + currentAngleAvoidance, lastCreatedAngle + currentAngleVariability);
					}
				} else {
					if (Random.value > 0.5f) {
						yRotation = Random.Range (lastCreatedAngle - currentAngleVariability, lastCreatedAngle - currentAngleAvoidance);
					} else {
						yRotation = Random.Range (lastCreatedAngle + currentAngleAvoidance, lastCreatedAngle + currentAngleVariability);
					}
				}
				
				//calculate height so stuff is inside the cylindrical tree
				if (yRotation > 360) {
					yRotation -= 360;
				}
				if (yRotation < 0) {
					yRotation += 360;
				}
				
				creationPosition.x = treeSectionRadius * Mathf.Sin (yRotation * Mathf.Deg2Rad);
				// The gap above the last piece is drawn from a range whose lower bound rises with
				// height: 2.5 to 7 at height 0 and 6 to 7 from 2500 up.
				creationPosition.y = Random.Range (Mathf.Lerp (lastCreatedHeight + minimumHeight, lastCreatedHeight + maximumHeight - 1, lastCreatedHeight/heightEndPointForPercentages), lastCreatedHeight + maximumHeight);
				creationPosition.z = treeSectionRadius * Mathf.Cos (yRotation * Mathf.Deg2Rad);
				
				//CHANCE OF DANGER PLATFORMS
				if ((!justCreatedPlatform && Random.value<Mathf.Lerp(lowChanceOfCreatingPlatform, highChanceOfCreatingPlatform, creationPosition.y/heightEndPointForPercentages)) 
					|| (justCreatedPlatform && Random.value < chanceOfCreatingPlatformAfterPlatform)) {
					//CREATE PLATFORM
					creationScale = new Vector3 (1, 1, 1);
					objectCreated = CreatePlatform (creationPosition, Quaternion.Euler (0, yRotation, 0), creationScale);
					justCreatedPlatform = true;
				} else { 
					//CREATE BRANCH
					creationScale = new Vector3 (Random.Range (0.75f, 1.1f), Random.Range (0.75f, 1.25f), Random.Range (0.75f, 1.1f));
					objectCreated = CreateBranch (creationPosition, Quaternion.Euler (0, yRotation, 0), creationScale);
					justCreatedPlatform = false;
					justCreatedMovingPlatform=false;
					justCreatedBreakingPlatform=false;
					justCreatedRegularPlatform=false;
				}
				
				branchScript = (branchController_Script)objectCreated.GetComponent (typeof(branchController_Script));
				branchScript.SetYRotation (yRotation);
				
				lastCreatedBranch = objectCreated;
				
				//CREATE A NUT
				if (creationPosition.y>minimumHeightForSpecialObject && !justCreatedMovingPlatform && !justCreatedBreakingPlatform) {
					randValue = Random.value;
					if (randValue > chanceOfCreatingNut) {
						
						// Nuts are moved out to the player's orbit (radius 11) at the same angle,
						// 2.5 to 6 units above the new piece.
						creationPosition.x = (treeSectionRadius + playerDistanceFromTree) * Mathf.Sin (yRotation * Mathf.Deg2Rad);
						creationPosition.y = creationPosition.y + Random.Range (minNutHeight, maxNutHeight);
						creationPosition.z = (treeSectionRadius + playerDistanceFromTree) * Mathf.Cos (yRotation * Mathf.Deg2Rad);
						
						//CREATE A NUT
						if (randValue > chanceOfCreatingBonusItem) {
							itemCreated=(GameObject)Instantiate (bonusItems[Random.Range(0, bonusItems.Length)], creationPosition, Quaternion.identity);
						} else {
							if (onlyMakeInvincibleNuts) {
								// Uses the shared counter's current value for the vertical offset.
								itemCreated=(GameObject)Instantiate (nut, creationPosition+new Vector3(0, i*2, 0), Quaternion.identity);
								createdNutScript=(nutBehavior_Script)itemCreated.GetComponent (typeof(nutBehavior_Script));
								createdNutScript.SetSpecialMode("INVINCIBLE");
							} else {
								
								// Stacks nuts 2 units apart while randValue + i*0.25 stays below
								// 1. For example, 0.6 gives nuts at i = 0 and 1, and 0.8 gives
								// only i = 0. The first nut to roll special ends the group by
								// setting i to 1000. No special nut is rolled while a shield is
								// active.
								for (i = 0; randValue + i *chanceOfMoreNuts < 1; ++i) {
									itemCreated = (GameObject)Instantiate (nut, creationPosition + new Vector3 (0, i * 2, 0), Quaternion.identity);
									createdNutScript = (nutBehavior_Script)itemCreated.GetComponent (typeof(nutBehavior_Script));
									randNutValue = Random.value;
									if (randNutValue < chanceOfCreatingSpecialNut * goldenNutsScript.GetPowerUpsLikelihoodMultiplier () 
										&& availableNuts.length > 0 
										&& playerControllerScript.GetSpecialMode () != "BLUESHIELD" 
										&& playerControllerScript.GetSpecialMode () != "REDSHIELD") {
										createdNutScript.SetSpecialMode ((string)availableNuts [Random.Range (0, availableNuts.length)]);
										i=1000;
									} else {
										createdNutScript.SetSpecialMode (string.Empty);
									}
								}
							}
						} 
					}
					
					//CREATE SOME OTHER STUFF	
					if (!justCreatedPlatform) { //don't create if there's a platform
						// A 9% chance puts a random unlocked branch item on a plain branch. The
						// item copies the branch's pose and scale and is parented to it, and the
						// branch is told the item's name.
						randValue = Random.value;
						if (randValue < chanceOfCreatingBranchItem && availableBranchItems.length>0) {
							itemCreatedIndex=Random.Range(0, availableBranchItems.length);
							if ((string)availableBranchItems[itemCreatedIndex]=="Trampoline") {
								itemCreated=(GameObject)Instantiate (trampoline, lastCreatedBranch.transform.position, lastCreatedBranch.transform.rotation);
							} 
							if ((string)availableBranchItems[itemCreatedIndex]=="Spring") {
								itemCreated=(GameObject)Instantiate (springObj, lastCreatedBranch.transform.position, lastCreatedBranch.transform.rotation);
							}
							branchScript.SetItem((string)availableBranchItems[itemCreatedIndex]);
							
							itemCreated.transform.localScale=lastCreatedBranch.transform.localScale;
							itemCreated.transform.parent=lastCreatedBranch.transform; 
						}
					}
				}
				
				//CREATE AN OBSTACLE OR SOME OTHER STUFF BETWEEN THE BRANCHES
				if (Mathf.Abs (lastCreatedAngle - yRotation) > 180) {
					if (lastCreatedAngle < yRotation) {
						lastCreatedAngle=lastCreatedAngle + 360;
					} else {
						yRotation=yRotation + 360;
					}
				}
				// Moving platforms get neither an obstacle nor filler. Otherwise an obstacle
				// spawns with 10% to 30% chance if any enemy is available.
				if (!justCreatedMovingPlatform) {
					randValue = Random.value;
					if (randValue < Mathf.Lerp (lowObstaclePercent, highObstaclePercent, lastCreatedHeight / heightEndPointForPercentages) && availableEnemies.length > 0) {
						enemyIndexToCreate=Random.Range(0, availableEnemies.length);
						
						randValue = Random.value;
						// Enemies flagged createBetweenBranches force the between case. Otherwise
						// 10% go between, 45% to the higher-angle side and 45% to the lower side,
						// using the same avoidance and variability offsets.
						if (obstacle[(int)availableEnemies[enemyIndexToCreate]].createBetweenBranches) {
							randValue = 0;
						}
						
						if (randValue < 0.1f) { //in between
							minYRot = (lastCreatedAngle + yRotation) * 0.5f;
							maxYRot = (lastCreatedAngle + yRotation) * 0.5f;
						} else if (randValue < 0.55f) { //to right
							if (yRotation < lastCreatedAngle) {//yRotation is less than lastCreatedAngle
								maxYRot = lastCreatedAngle + currentAngleVariability;
								minYRot = lastCreatedAngle + currentAngleAvoidance;
							} else { //yRotation is greater or equal
								maxYRot = yRotation + currentAngleVariability;
								minYRot = yRotation + currentAngleAvoidance;
							}
						} else { //to left
							if (yRotation < lastCreatedAngle) { //yRotation less than lastCreatedAngle
								maxYRot = yRotation - currentAngleAvoidance;
								minYRot = yRotation - currentAngleVariability;
							} else { //yRotation greater or equal
								maxYRot = lastCreatedAngle - currentAngleAvoidance;
								minYRot = lastCreatedAngle - currentAngleVariability;
							}
						}
						
						newYRot = Random.Range (minYRot, maxYRot);
						
						if (newYRot > 360) {
							newYRot -= 360;
						}
						if (newYRot < 0) {
							newYRot += 360;
						}
				
						creationPosition.x = treeSectionRadius * Mathf.Sin (newYRot * Mathf.Deg2Rad);
						// The obstacle sits halfway up between the previous piece and the new one.
						creationPosition.y = (lastCreatedHeight + lastCreatedBranch.transform.position.y) * 0.5f;
						creationPosition.z = treeSectionRadius * Mathf.Cos (newYRot * Mathf.Deg2Rad);
						
						// Obstacles that need spacing are skipped until the spawn height reaches
						// the stored minimum. Placing one sets the next allowed height to its
						// height plus its spacing.
						if (obstacle [(int)availableEnemies[enemyIndexToCreate]].spacingRequired == 0 || creationPosition.y >= nextSpacedEnemyHeight) {
							objectCreated = (GameObject)Instantiate (obstacle [(int)availableEnemies[enemyIndexToCreate]].enemyObject, creationPosition, Quaternion.Euler (0, newYRot, 0));

							if (obstacle [(int)availableEnemies[enemyIndexToCreate]].spacingRequired > 0) {
								nextSpacedEnemyHeight=creationPosition.y+obstacle [(int)availableEnemies[enemyIndexToCreate]].spacingRequired;
							}
							
							branchScript = (branchController_Script)objectCreated.GetComponent (typeof(branchController_Script));
							// Only obstacles that carry a branch controller get the rotation and
							// theme materials.
							if (branchScript) {
								branchScript.SetYRotation (newYRot);
								branchScript.SetLeavesBallMaterial (levelTheme [currentTheme].branchLeafBallMaterial [Random.Range (0, levelTheme [currentTheme].branchLeafBallMaterial.Length)]);
								branchScript.SetBranchMaterial (levelTheme [currentTheme].branchBarkMaterial [Random.Range (0, levelTheme [currentTheme].branchBarkMaterial.Length)]);
							}
						}
						
					} else { //in there's no object BETWEEN the branches...
						// With no obstacle, filler goes on the back arc from the far side of one
						// angle, wrapped by -360, up to the near side of the other, keeping the
						// avoidance gap at both ends. For example, angles 100 and 40 with
						// avoidance 30 give -230 to 10.
						if (yRotation > lastCreatedAngle) { //yRotation greater than lastCreatedAngle
							minYRot = yRotation - 360 + currentAngleAvoidance;
							maxYRot = lastCreatedAngle - currentAngleAvoidance;
						} else {
							minYRot = lastCreatedAngle - 360 + currentAngleAvoidance;
							maxYRot = yRotation - currentAngleAvoidance;
						}
						
						// Five filler slots are used low on the tree and two higher up.
						if (lastCreatedHeight < minimumHeightForSpecialObject) {
							extraBranchesToCreate = 5;
						} else {
							extraBranchesToCreate = 2;
						}
						
						// The arc is cut into equal slices with one piece per slice, inset 2.5
						// degrees at each edge. A 240 degree arc with 2 slices gives ranges of
						// -227.5 to -112.5 and -107.5 to 7.5.
						yRotDifference = Mathf.Abs (maxYRot - minYRot) / extraBranchesToCreate;
						for (b=0; b<extraBranchesToCreate; ++b) {
							//create the branch
							newYRot = Random.Range (minYRot + yRotDifference * b + angleOfSpaceBetweenExtraBranches, minYRot + yRotDifference * (b + 1) - angleOfSpaceBetweenExtraBranches);
							
							if (newYRot > 360) {
								newYRot -= 360;
							}
							if (newYRot < 0) {
								newYRot += 360;
							}
							
							creationPosition.x = treeSectionRadius * Mathf.Sin (newYRot * Mathf.Deg2Rad);
							creationPosition.y = (lastCreatedHeight + lastCreatedBranch.transform.position.y) * 0.5f;
							creationPosition.z = treeSectionRadius * Mathf.Cos (newYRot * Mathf.Deg2Rad);
							
							//create stuff that close to the middle of the tree curve
							randValue = Random.value;
							// At height 0 a slot becomes a branch 80% of the time, a detail object
							// 3% and stays empty 17%. From 2500 up this becomes 20%, 3% and 77%.
							if (randValue > Mathf.Lerp (lowBranchPercent, highBranchPercent, lastCreatedHeight / heightEndPointForPercentages)) { //make a branch
								creationScale = new Vector3 (Random.Range (0.75f, 1.1f), Random.Range (0.75f, 1.25f), Random.Range (0.75f, 1.25f));
								objectCreated = CreateBranch (creationPosition, Quaternion.Euler (0, newYRot, 0), creationScale);
								branchScript = (branchController_Script)objectCreated.GetComponent (typeof(branchController_Script));
								branchScript.SetYRotation (newYRot);
							} else if (randValue > Mathf.Lerp (lowDetailObjPercent, highDetailObjPercent, lastCreatedHeight / heightEndPointForPercentages)
								&& levelTheme [currentTheme].levelDetailObject.Length > 0) { //make a level detail object
								objectCreated = (GameObject)Instantiate (levelTheme [currentTheme].levelDetailObject [Random.Range (0, levelTheme [currentTheme].levelDetailObject.Length)], creationPosition, Quaternion.Euler (0, newYRot, 0));
								branchScript = (branchController_Script)objectCreated.GetComponent (typeof(branchController_Script));
								branchScript.SetYRotation (newYRot);
							}
						}
					}
				}
			}
		}

		public virtual float GetTreeSectionHeight() {
			return treeSectionHeight;
		}

		public virtual float GetTreeSectionRadius() {
			return treeSectionRadius;
		}

		public virtual Vector3 GetFirstBranchPosition() {
			return firstBranchPosition;
		}

		public virtual float GetPlayerDistanceFromTree() {
			return playerDistanceFromTree;
		}
		
		/// <summary>
		/// Places one golden nut at a random angle on the player's orbit, 200 to 400 units above a
		/// section height over the given height.
		/// </summary>
		public virtual void CreateGoldenNut (float heightToCreate)
		{
			float rot;
			Vector3 nutPosition;
			
			rot = Random.Range (0, 360);
			nutPosition.x = (treeSectionRadius + playerDistanceFromTree) * Mathf.Sin (rot * Mathf.Deg2Rad);
			nutPosition.y = heightToCreate + treeSectionHeight + Random.Range (200.0f, 400.0f);
			nutPosition.z = (treeSectionRadius + playerDistanceFromTree) * Mathf.Cos (rot * Mathf.Deg2Rad);
			Instantiate(goldenNut, nutPosition, Quaternion.identity);
		}
		
		public virtual void CreateSparkleParticles (Vector3 pos)
		{
			Instantiate (sparkleParticles, pos, Quaternion.identity);
		}
		
		public virtual void CreateSpecialSparkleParticles (Vector3 pos)
		{
			Instantiate (specialSparkleParticles, pos, Quaternion.identity);
		}

		public virtual void CreateSmokePuff (Vector3 pos)
		{
			Instantiate (smokePuffParticles, pos, Quaternion.identity);
		}
		
		/// <summary>
		/// Collected nuts are scaled by the golden-nut multiplier before being added. Reaching the
		/// spring threshold triggers the unlock check at once.
		/// </summary>
		public virtual void AddNuts(int numNewNuts)
		{
			numNuts = numNuts + numNewNuts*goldenNutsScript.GetNutsMultiplier ();
			onScreenGUIScript.SetNuts(numNuts);
			if (!unlockedItems [item_Spring]) {
				if (numNuts >= unlockNumberNuts_Spring) {
					UnlockNextItem ();
				} 
			}			
		}
		
		public virtual void ResetNuts()
		{
			numNuts=0;
			onScreenGUIScript.SetNuts(numNuts);
		}
		
		public virtual int GetNumNuts() {
			return numNuts;
		}
		
		public virtual void CreateLargeSparkleParticles (Vector3 pos)
		{
			Instantiate (largeSparkleParticles, pos, Quaternion.identity);
		}
		
		public virtual void AddOneGoldenNut ()
		{
			goldenNutsCollected++;
			goldenNutsScript.AddGoldenNut();
			Announce(goldenNutsScript.CreateString(false));
		}
		
		public virtual float GetPowerupMultiplier ()
		{
			return goldenNutsScript.GetPowerUpsMultiplier ();
		}
		
		public virtual float GetPlayerMaxHeight() {
			return playerMaxHeight;
		}

		public virtual void KillMusic() {
			musicAudioSource.Pause();
		}

		public virtual void PlayMusic() {
			if (!musicAudioSource.isPlaying) {
				musicAudioSource.Play();
			}
		}
		
		/// <summary>
		/// Fades in, swaps to the non-looping end theme and orbits the camera around the tree from
		/// the player's last angle. The golden nut count is appended to the unlocked list before
		/// the end GUI shows it.
		/// </summary>
		public virtual void DoEndScreen() { //player is dead
			Instantiate (fadeFromWhiteGUI, Vector3.zero, Quaternion.identity); //where it first appears
			progressBarControllerScript.KillProgressBars();
			
			//turn on end theme music
			musicAudioSource.clip=endThemeClip;
			musicAudioSource.time=0;
			musicAudioSource.loop=false;
			musicAudioSource.Play();
			
			pauseButtonGUI.enabled=false;
			
			// Fireworks play when the max height beats the stored high score.
			if (playerMaxHeight>PlayerPrefs.GetFloat("high_score")) { //new high score
				fireworksRingCreated=(GameObject)Instantiate(fireworksRing, new Vector3(0, mainCameraTransform.position.y, 0), Quaternion.identity);
				fireworksRingScript=(fireworks_ring_behavior)fireworksRingCreated.GetComponent(typeof(fireworks_ring_behavior));
				fireworksRingScript.SetParticleModes(false, true);
				fireworksRingScript.SetTargetTransform(mainCameraTransform);
				
				fireworksAudioSource.time=0;
				fireworksAudioSource.Play();
			}
			
			endScreenCameraRotation=playerControllerScript.GetPlayerAngle();
			gameMode=possibleGameModes.EndScreen;
			
			if (goldenNutsCollected == 1) {
				AddEndScreenUnlockedItemsText("1 Golden Nut");
			} else if (goldenNutsCollected > 1) {
				AddEndScreenUnlockedItemsText(goldenNutsCollected+" Golden Nuts");
			}
			
			endGUIScript.SetUnlockedItemsText (endScreenUnlockedItemsText);
			endGUIScript.Activate ();
		}
		
		/// <summary>
		/// The lite ending stores a beaten high score, flags the level as finished and loads the
		/// lite end scene 2 seconds after the fade starts.
		/// </summary>
		public virtual IEnumerator DoLiteEndScreen() {
			Instantiate (fadeUpToWhiteGUI, Vector3.zero, Quaternion.identity); //where it first appears
			progressBarControllerScript.KillProgressBars();
			if (playerMaxHeight>PlayerPrefs.GetFloat("high_score")) //new high score
				PlayerPrefs.SetFloat ("high_score", playerMaxHeight);
			PlayerPrefs.SetInt ("just_finished_level", 1);
			yield return new WaitForSeconds(2); 
			SceneManager.LoadScene ("lite_end_screen");
		}
		
		public virtual void PlayBranchItemSound(string itemName)
		{
			// Named items play their own clip at normal pitch. Any other name plays the hop clip
			// at a random pitch from 0.5 to 1.5.
			if (itemName=="Trampoline") {
				branchItemAudioSource.pitch=1.0f;
				branchItemAudioSource.time=0;
				branchItemAudioSource.clip=trampolineSoundClip;
				branchItemAudioSource.Play();
			} else if (itemName=="Spring") {
				branchItemAudioSource.pitch=1.0f;
				branchItemAudioSource.time=0;
				branchItemAudioSource.clip=springSoundClip;
				branchItemAudioSource.Play();
			} else if (itemName=="BreakingPlatform") {
				branchItemAudioSource.pitch=1.0f;
				branchItemAudioSource.time=0;
				branchItemAudioSource.clip=breakingPlatformSoundClip;
				branchItemAudioSource.Play();
			} else {
				branchItemAudioSource.pitch=Random.Range(0.5f, 1.5f);
				branchItemAudioSource.time=0;
				branchItemAudioSource.clip=branchHopSoundClip;
				branchItemAudioSource.Play();
			}
		}

		 public virtual void CreateLeafParticles(Vector3 leafPosition) {
			GameObject particles=(GameObject)Instantiate(leafParticles, leafPosition, Quaternion.identity);
			// Gives the spawned leaf burst a random leaf particle material from the current theme.
			ParticleSystem p=(ParticleSystem)particles.GetComponent(typeof(ParticleSystem));
			p.GetComponent<Renderer>().material=levelTheme[currentTheme].branchLeafParticleMaterial[Random.Range(0, levelTheme[currentTheme].branchLeafParticleMaterial.Length)];
		 }
		 
		 public virtual void DoLightningSpecial() {
		 	Instantiate (fullScreenLightningGUI, Vector3.zero, Quaternion.identity);
		 	// Every object tagged Enemy gets a smoke puff, counts as one kill and is destroyed.
		 	// The kills can unlock the lightning nut through AddToKilledEnemies.
		 	GameObject[] enemies=GameObject.FindGameObjectsWithTag ("Enemy");
		 	foreach(GameObject go in enemies) {
		 		CreateSmokePuff(go.transform.position);
		 		AddToKilledEnemies(1);
		 		Destroy (go);
		 	}
		 }
		 
		 public virtual void AddToKilledEnemies(int number) {
		 	// The kill total is saved on every call, so it carries across runs.
		 	numberOfEnemiesKilled+=number;
		 	PlayerPrefs.SetInt ("enemies_killed", numberOfEnemiesKilled);
		 	
		 	if (!unlockedItems [item_LightningNut]) {
				if (numberOfEnemiesKilled>=unlockNumberEnemiesKilled_LightningNut) {
					UnlockNextItem();
				} 
			}
		 }
		 
		 public virtual bool GetIsSoundEffectsEnabled() {
		 	return isSoundEffectsEnabled;
		 }
		 
		 public virtual bool GetIsMusicEnabled() {
		 	return isMusicEnabled;
		 }
		 
		 public virtual float GetSoundEffectVolume() {
		 	// The volume is 1 when enabled and 0 when disabled. GetMusicVolume follows the same
		 	// pattern.
		 	if (isSoundEffectsEnabled) {
		 		return soundEffectsOnLevel;
		 	} else {
		 		return soundEffectsOffLevel;
		 	}
		 }

		public virtual float GetMusicVolume() {
		 	if (isMusicEnabled) {
		 		return musicOnLevel;
		 	} else {
		 		return musicOffLevel;
		 	}
		}

		 public virtual void EnableSoundEffects(bool sfxEnabled) {
			isSoundEffectsEnabled=sfxEnabled;
			if (isSoundEffectsEnabled) {
				PlayerPrefs.SetInt("sound_effects_on", 1);
			} else {
				PlayerPrefs.SetInt("sound_effects_on", 0);
			}
			
			// SetVolume is sent to every active object. With DontRequireReceiver, objects without
			// that method are skipped without error.
			GameObject[] allObjects=(GameObject[])FindObjectsOfType(typeof(GameObject)); //find every object with an audio source
			foreach(GameObject go in allObjects) {
				go.SendMessage("SetVolume", SendMessageOptions.DontRequireReceiver); //let them figure out if its an audiosource
			}
		 }
		 
		  public virtual void EnableMusic(bool musicEnabled) {
			isMusicEnabled=musicEnabled;
			if (isMusicEnabled) {
				PlayerPrefs.SetInt("music_on", 1);
			} else {
				PlayerPrefs.SetInt("music_on", 0);
			}
			
			// Same broadcast as EnableSoundEffects, so listeners recheck both settings.
			GameObject[] allObjects=(GameObject[])FindObjectsOfType(typeof(GameObject)); //find every object with an audio source
			foreach(GameObject go in allObjects) {
				go.SendMessage("SetVolume", SendMessageOptions.DontRequireReceiver); //let them figure out if its an audiosource
			}
		 }
		 
		 public virtual void LoseNuts(Vector3 pos) {
		 	PlayLoseNutsSound();
		 	//first calculate nuts to lose
		 	nutsToLose=numNuts;
		 	if (nutsToLose > 15) {
		 		nutsToLose=15;
		 	}
		 	
		 	ResetNuts();
		 	
		 	for (int n=0; n<nutsToLose; ++n) {
		 		randVector=new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
		 		createdNutLoss=(GameObject)Instantiate(nutLoss, pos, Quaternion.Euler(randVector));
		 		randVector=new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range (-10, 10));
		 		createdNutLoss.GetComponent<Rigidbody>().AddForce(randVector, ForceMode.VelocityChange);
		 	}
		 }
		 
		 public virtual void PlayLoseNutsSound()
		 {
		 	// Shares one audio source with the shield and death sounds, so a new one cuts off the
		 	// last.
		 	nutsLossAudioSource.clip=loseNutsSoundClip;
		 	nutsLossAudioSource.time=0;
		 	nutsLossAudioSource.Play();
		 }
		 
		 public virtual void PlayLoseShieldSound()
		 {
		 	nutsLossAudioSource.clip=loseShieldSoundClip;
		 	nutsLossAudioSource.time=0;
		 	nutsLossAudioSource.Play();
		 }

		 public virtual void PlayerDies() {
		 	nutsLossAudioSource.clip=dieSoundClip;
		 	nutsLossAudioSource.time=0;
		 	nutsLossAudioSource.Play();
		 }

	 public virtual void ResetSecondsPlayedCounter() {
	 	secondsPlayedCounter=0;
	 	secondsPlayedCounterStartTime=Time.time;
	 }
	 
	 public virtual void UpdateSecondsPlayedCounter() {
		// Adds one second whenever a full second of scaled time has passed since the last tick. It
		// only runs from Update in Normal mode, so paused time is not counted.
		if (Time.time>=secondsPlayedCounterStartTime+1) {
			secondsPlayedCounter++;
			secondsPlayedCounterStartTime=Time.time;
		}
	 }
	 
	public virtual int GetSecondsPlayed() {
		return(secondsPlayedCounter);
	}
}
