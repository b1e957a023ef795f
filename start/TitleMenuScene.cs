// The title menu: the screens root slides between the main screen and the about, options,
// instructions and unlockables screens placed around it, with theme swiping, the character popup,
// the info popup prefab and the themes' sky, particles, forest sound and lights.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The order here is the theme index used across the menu: title i is placed at x 0.5 - 3i, and
    /// the skybox and particle material arrays below are filled by the same index. A new theme
    /// therefore also needs one more entry in the swipe positions.
    /// </summary>
    public static readonly string[] ThemeNames = { "Forest", "Sunset", "Night", "Thunderstorm" };

    static void BuildTitleMenu()
    {
        MainCamera(0, 0, -10);

        // Lights and thunder come first: the title menu's first theme broadcast already relights them.
        ThemeLights(true);

        // This one looping AudioSource is handed to both the options script and the title script.
        // The title script also gets the forest and stormy forest clips.
        var forest = Sound("ForestSound", null, AudioSourceTypes.SoundEffect);
        forest.loop = true;
        var particles = Particles("EnvironmentalParticles", null, 0, 0, 5);
        var rain = Particles("RainParticles", null, 0, 0, 5);
        var goldenNuts = Obj("GoldenNutsHandler").AddComponent<GoldenNutsHandler>();

        // All screen items are children of root. Their coordinates place each screen one unit away
        // from the main screen's 0-to-1 range: about at x -1 to 0, instructions at x 1 to 2,
        // options at y -1 to 0 and unlockables at y 1 to 2.
        var root = Obj("TitleScreens");
        var r = root.transform;

        // Main screen, with the theme titles on a strip that swiping moves.
        Text("TitleText", r, 0.5f, 0.88f, "Tree Climber").gameObject.AddComponent<guiPopOnBehavior>().animateOnLoad = true;
        var strip = Obj("ThemeTitles", r).transform;
        // Titles sit 3 apart going left, at x 0.5, -2.5, -5.5 and -8.5. With the strip at the
        // swipe position (3, 0, 0), ThemeTitle1 lands at -2.5 + 3 = 0.5, the x of the other
        // main-screen items.
        for (int i = 0; i < ThemeNames.Length; i++) Text("ThemeTitle" + i, strip, 0.5f - 3 * i, 0.62f, ThemeNames[i]);
        var swipe = Tex("SwipeSurface", r, 0.5f, 0.62f, 1, 0.25f, 0).gameObject.AddComponent<SwipeSurface>();
        swipe.guiSurface = swipe.GetComponent<GUITexture>();
        swipe.transformToMove = strip;
        // There is one strip position per title, 3 apart to match the title spacing above and
        // distanceBetweenTitleObjects further down.
        swipe.positions = new[] { new Vector3(0, 0, 0), new Vector3(3, 0, 0), new Vector3(6, 0, 0), new Vector3(9, 0, 0) };
        // Swipes are reported to root, the object that later gets TitleMenuOnScreenGUIBehavior.
        swipe.GameObjectToNotifyOfSwipe = root;
        var themeStrip = Tex("ThemeStrip", r, 0.5f, 0.42f, 1, 0.1f, 0).gameObject.AddComponent<themeSwipeBehavior>();
        // These buttons name root as receiver along with a method name. The only script built onto
        // root here is the title script added at the end.
        var play = Button("PlayButton", r, 0.5f, 0.28f, 0.4f, 0.07f, root, "GoToInstructionsScreen");
        var about = Button("AboutButton", r, 0.2f, 0.12f, 0.2f, 0.06f, root, "GoToAboutScreen");
        var options = Button("OptionsButton", r, 0.5f, 0.12f, 0.2f, 0.06f, root, "GoToOptionsScreen");
        var unlockables = Button("UnlockablesButton", r, 0.8f, 0.12f, 0.2f, 0.06f, root, "GoToUnlockablesScreen");

        // About screen, to the left.
        Text("AboutText", r, -0.5f, 0.7f, "A climber's tale up an endless tree.");
        var aboutScreen = Obj("AboutScreen", r).AddComponent<aboutScreenBehavior>();
        aboutScreen.instructionsButtonGUI = Tex("InstructionsButton", r, -0.5f, 0.45f, 0.4f, 0.07f);
        var website = Button("WebsiteButton", r, -0.8f, 0.3f, 0.2f, 0.06f, root, "GoToPriveLioWebsite");
        var facebook = Button("FacebookButton", r, -0.5f, 0.3f, 0.2f, 0.06f, root, "GoToFacebook");
        var twitter = Button("TwitterButton", r, -0.2f, 0.3f, 0.2f, 0.06f, root, "GoToTwitter");

        // Options screen, below.
        var optionsObject = Obj("OptionsScreen", r);
        // The switches name optionsObject, which holds this options script, as receiver rather
        // than root.
        var optionsScript = optionsObject.AddComponent<OptionsOnScreenGUIBehavior>();
        var rightHanded = Switch("RightHandedSwitch", r, 0.75f, -0.3f, optionsObject, "SwitchRightHanded");
        var soundFX = Switch("SoundSwitch", r, 0.75f, -0.45f, optionsObject, "SwitchSoundFX");
        var music = Switch("MusicSwitch", r, 0.75f, -0.6f, optionsObject, "SwitchMusic");
        // Each label shares the y of its switch row: -0.3, -0.45 and -0.6.
        Text("SoundText", r, 0.3f, -0.45f, "Sound effects");
        Text("MusicText", r, 0.3f, -0.6f, "Music");
        optionsScript.forestAudioSource = forest;
        optionsScript.rightHandedSwitch = rightHanded;
        optionsScript.soundFXSwitch = soundFX;
        optionsScript.musicSwitch = music;
        optionsScript.rightHandedSwitchGUITexture = rightHanded.GetComponent<GUITexture>();
        optionsScript.soundFXSwitchGUITexture = soundFX.GetComponent<GUITexture>();
        optionsScript.musicSwitchGUITexture = music.GetComponent<GUITexture>();
        // Unlike the other two labels, this one is created with no text, and only the options
        // script holds it.
        optionsScript.rightHandedDescText = Text("RightHandedText", r, 0.3f, -0.3f);

        // Instructions screen, to the right.
        Text("InstructionsText", r, 1.5f, 0.6f, "Tilt to turn around the trunk. Land on branches to climb.");
        // This button gets no receiver or method. Instead, its texture goes to the instructions
        // script, and the button itself goes to the title script as instructionsScreenPlayButton.
        var instructionsPlay = Button("InstructionsPlayButton", r, 1.5f, 0.2f, 0.4f, 0.07f, null, null);
        var instructions = Obj("InstructionsScreen", r).AddComponent<instructionsScreenBehavior>();
        instructions.playButtonGUI = instructionsPlay.GetComponent<GUITexture>();

        // Unlockables screen, above.
        var unlockablesScript = Obj("UnlockablesScreen", r).AddComponent<UnlockablesOnScreenGUIBehavior>();
        // The order of items is the index into the three text arrays, so row i of the unlockables
        // screen shows items[i].
        string[] items = { "Trampoline", "Red Fire Nut", "Blue Fire Nut", "Invincible Nut", "Lightning Nut", "Spring", "Golden Nuts" };
        unlockablesScript.unlockedText = new GUIText[items.Length];
        unlockablesScript.unlockedDesc = new GUIText[items.Length];
        unlockablesScript.unlockedStatus = new GUIText[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            // Rows run downward 0.095 apart from 1.85, so row 0 sits at 1.85 and row 6 at 1.85 -
            // 0.57 = 1.28, with each description 0.03 lower. All rows stay above the high score
            // text at 1.14 and the golden nuts info button at 1.06.
            float y = 1.85f - i * 0.095f;
            unlockablesScript.unlockedText[i] = Text("UnlockedText" + i, r, 0.3f, y, items[i]);
            unlockablesScript.unlockedDesc[i] = Text("UnlockedDesc" + i, r, 0.3f, y - 0.03f);
            unlockablesScript.unlockedStatus[i] = Text("UnlockedStatus" + i, r, 0.8f, y);
        }
        // This button names root as receiver and is also listed in the title script's
        // allEvButtons, like the main screen's buttons.
        var goldenInfo = Button("GoldenInfoButton", r, 0.75f, 1.06f, 0.3f, 0.05f, root, "ShowGoldenNutsInfo");
        unlockablesScript.goldenInfoButton = goldenInfo;
        unlockablesScript.lightFontColor = new Color(0.7f, 0.7f, 0.7f);
        unlockablesScript.darkFontColor = new Color(0.1f, 0.1f, 0.1f);
        unlockablesScript.highScoreGUIText = Text("HighScoreText", r, 0.5f, 1.14f);
        unlockablesScript.goldenNutsScript = goldenNuts;

        // A back button on each screen around the main one.
        foreach (var (name, x, y) in new[] { ("AboutBack", -0.85f, 0.06f), ("OptionsBack", 0.15f, -0.94f),
                     ("InstructionsBack", 1.15f, 0.06f), ("UnlockablesBack", 0.15f, 1.06f) })
            Tex(name, r, x, y, 0.2f, 0.05f).gameObject.AddComponent<back_button_behavior>();

        // Character popup, hidden until Play finds a second character unlocked.
        var popup = Obj("CharacterPopup");
        // The character popup is not under root, so it stays put while the screens move. Its two
        // character buttons send SelectCharacter to the popup with the arguments "0" and "1", one
        // less than the number in their names.
        var p = popup.transform;
        var characterScript = popup.AddComponent<CharacterSelectScreenBehavior>();
        var character0 = Button("Character1Button", p, 0.3f, 0.5f, 0.3f, 0.15f, popup, "SelectCharacter", "0");
        var character1 = Button("Character2Button", p, 0.7f, 0.5f, 0.3f, 0.15f, popup, "SelectCharacter", "1");
        var close = Button("CharacterCloseButton", p, 0.5f, 0.3f, 0.3f, 0.06f, popup, "Close");
        var window = popup.AddComponent<EvPopupWindow>();
        // The window lists its three buttons, and its allGUITextures holds the background followed
        // by the same three buttons' textures. The vignette is kept apart in its own field.
        window.buttons = new[] { character0, character1, close };
        window.switches = new EvSwitch[0];
        window.allGUITexts = new[] { Text("CharacterPopupText", p, 0.5f, 0.7f, "Choose your climber") };
        window.allGUITextures = new[] { Tex("CharacterPopupBackground", p, 0.5f, 0.5f, 0.8f, 0.5f, 0),
            character0.GetComponent<GUITexture>(), character1.GetComponent<GUITexture>(), close.GetComponent<GUITexture>() };
        window.vignetteBackgroundGUITexture = Tex("CharacterPopupVignette", p, 0.5f, 0.5f, 1, 1, -0.5f);
        window.popupParentTransform = p;
        characterScript.thisEvPopup = window;

        // The info popup prefab, its OK button closing it.
        var info = Prefab("InfoPopup");
        // The popup's parts hang under infoBody, which the script gets as popupTransform. The
        // dimming texture is parented straight to info, outside the body, and the OK button names
        // info itself as receiver.
        var infoBody = Obj("InfoPopupBody", info.transform).transform;
        var infoScript = info.AddComponent<InfoPopup>();
        infoScript.popupTransform = infoBody;
        infoScript.popupBackground = Tex("InfoPopupBackground", infoBody, 0, 0, 0.8f, 0.5f, 0);
        infoScript.popupGUIText = Text("InfoPopupText", infoBody, 0, 0.05f);
        infoScript.okayButton = Button("InfoPopupOkButton", infoBody, 0, -0.18f, 0.25f, 0.06f, info, "ClosePopup").GetComponent<GUITexture>();
        infoScript.blackBackgroundGUI = Tex("InfoPopupDim", info.transform, 0, 0, 1, 1, -1);

        // News popup: its text, picture (a button to the store link), close button, and the unread
        // marker beside the main screen's news button.
        var news = Obj("NewsPopup");
        var newsBody = Obj("NewsPopupBody", news.transform).transform;
        var newsScript = news.AddComponent<NewsBehavior>();
        // The news button is parented to root, so it sits on the main screen and is listed in
        // allEvButtons, yet it names the news popup as receiver. The unread marker is also under
        // root, just right of and above it.
        var newsButton = Button("NewsButton", r, 0.85f, 0.95f, 0.2f, 0.05f, news, "ActivateNews");
        newsScript.newNewsGUITexture = Tex("NewsUnreadMarker", r, 0.95f, 0.97f, 0.04f, 0.02f, 3);
        newsScript.newsGUIText = Text("NewsText", newsBody, 0.5f, 0.4f);
        newsScript.newsGUITexture = Button("NewsPicture", newsBody, 0.5f, 0.62f, 0.6f, 0.25f, news, "ClickLink").GetComponent<GUITexture>();
        var newsClose = Button("NewsCloseButton", newsBody, 0.5f, 0.25f, 0.3f, 0.06f, news, "Close");
        var newsWindow = news.AddComponent<EvPopupWindow>();
        // The picture was made with Button, so its EvButton is fetched back from its texture to
        // sit beside the close button in the window's buttons.
        newsWindow.buttons = new[] { newsClose, newsScript.newsGUITexture.GetComponent<EvButton>() };
        newsWindow.switches = new EvSwitch[0];
        newsWindow.allGUITexts = new[] { newsScript.newsGUIText };
        newsWindow.allGUITextures = new[] { Tex("NewsBackground", newsBody, 0.5f, 0.5f, 0.8f, 0.6f, 0), newsClose.GetComponent<GUITexture>() };
        newsWindow.vignetteBackgroundGUITexture = Tex("NewsVignette", newsBody, 0.5f, 0.5f, 1, 1, -0.5f);
        newsWindow.popupParentTransform = newsBody;

        // This background is not parented to root, so it does not move with the screens. Its 0.8
        // alpha lets what is behind it show through, and only the title script is given it.
        var white = Tex("WhiteBackground", null, 0.5f, 0.5f, 1, 1, 0);
        white.color = new Color(1, 1, 1, 0.8f);

        // The title script is added last, once every object it refers to exists, and is then wired
        // back into each screen script below.
        var title = root.AddComponent<TitleMenuOnScreenGUIBehavior>();
        title.infoPopup = info;
        title.characterSelectPopup = window;
        title.goldenNutsScript = goldenNuts;
        title.forestAudioSource = forest;
        title.forestAudioClip = Clip("forest");
        title.stormyForestAudioClip = Clip("stormy_forest");
        title.allEvButtons = new[] { play, about, options, unlockables, website, facebook, twitter, goldenInfo, newsButton };
        title.allEvSwitches = new[] { rightHanded, soundFX, music };
        title.liteGUITexture = Tex("LiteBadge", null, 0.85f, 0.8f, 0.2f, 0.05f, 3);
        title.loadingScreen = Tex("LoadingScreen", null, 0.5f, 0.5f, 1, 1, 10);
        title.splashScreen = Tex("SplashScreen", null, 0.5f, 0.5f, 1, 1, 11);
        title.instructionsScreenPlayButton = instructionsPlay;
        // Both arrays are sized by ThemeNames and filled by name, so index 3 gets
        // Skybox_Thunderstorm and Particles_Thunderstorm.
        title.themeSkyboxes = new Material[ThemeNames.Length];
        title.themeEnvironmentalParticleMaterial = new Material[ThemeNames.Length];
        for (int i = 0; i < ThemeNames.Length; i++)
        {
            title.themeSkyboxes[i] = Mat("Skybox_" + ThemeNames[i]);
            title.themeEnvironmentalParticleMaterial[i] = Mat("Particles_" + ThemeNames[i]);
        }
        title.themeTitleObjectControllerTransform = strip;
        title.environmentalParticlesEmitter = particles;
        title.environmentalRainParticlesEmitter = rain;
        // This is the same 3 that spaces the titles and the swipe positions above.
        title.distanceBetweenTitleObjects = 3;
        title.swipeSurface = swipe;
        title.liteVersion = Lite;
        title.whiteGUIBackground = white;

        themeStrip.titleScreenGUIScript = title;
        aboutScreen.titleScreenControllerScript = title;
        instructions.titleMenuScript = title;
        optionsScript.menuControllerScript = title;
        characterScript.titleMenuControlScript = title;
        newsScript.titleScreenControllerScript = title;
        // This runs after the back buttons were created and finds them by type among root's
        // children. A back button placed outside root would be left without menuControllerScript.
        foreach (var back in root.GetComponentsInChildren(typeof(back_button_behavior)))
            ((back_button_behavior)back).menuControllerScript = title;
    }
}
