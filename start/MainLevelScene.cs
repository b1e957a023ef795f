// The main level: the camera with its game-over and clean-up triggers, the HUD, power-up button,
// progress bars, pause menu and end screen, then __LevelControl with every prefab it builds the
// tree from. Branches, platforms and enemies face out from the trunk (radius 6) along their local
// +z, what the player touches at local z = 5; the player circles at radius 11.
using UnityEngine;

public static partial class Scenes
{
    static readonly Color[] ThemeTints = { new Color(0.3f, 0.6f, 0.2f), new Color(0.9f, 0.5f, 0.2f), new Color(0.2f, 0.2f, 0.5f), new Color(0.3f, 0.3f, 0.3f) };

    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size)
    {
        var box = g.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    static SphereCollider Sphere(GameObject g, float radius)
    {
        var sphere = g.AddComponent<SphereCollider>();
        sphere.radius = radius;
        return sphere;
    }

    static Renderer Mesh(GameObject g, string material)
    {
        var r = g.AddComponent<Renderer>();
        r.material = Mat(material);
        return r;
    }

    /// <summary>
    /// A kinematic body has gravity off and is never pushed by physics; a non-kinematic one falls.
    /// </summary>
    static Rigidbody Body(GameObject g, bool kinematic)
    {
        var body = g.AddComponent<Rigidbody>();
        body.isKinematic = kinematic;
        body.useGravity = !kinematic;
        return body;
    }

    /// <summary>A burst that ends by itself after a second, destroying its object.</summary>
    static ParticleSystem Burst(string name, Transform parent)
    {
        // A one-shot system under the holder: it does not loop, and its object is destroyed once
        // it stops.
        var p = Obj(name, parent).AddComponent<ParticleSystem>();
        p.loop = false;
        p.destroyWhenStopped = true;
        return p;
    }

    static particleChildrenActivatorScript Activator(string name, Transform parent, params ParticleSystem[] systems)
    {
        var a = Obj(name, parent).AddComponent<particleChildrenActivatorScript>();
        // The activator gets no legacy emitters or lights, only the given systems. Each system has
        // playOnAwake turned off, so none starts by itself when its object wakes.
        a.childParticleEmitters = new ParticleEmitter[0];
        a.childParticleSystems = systems;
        foreach (var system in systems) system.playOnAwake = false;
        a.childLightSources = new GameObject[0];
        return a;
    }

    /// <summary>A holder that removes itself once its burst is gone.</summary>
    static GameObject SparklePrefab(string name, bool withRenderer = false)
    {
        var g = Prefab(name);
        // The holder's script sits on the root. Only with withRenderer does the root also get a
        // material named name_material and its own system, as LeafParticles does.
        g.AddComponent<sparkleParticleBehavior_Script>();
        if (withRenderer)
        {
            Mesh(g, name + "_material");
            g.AddComponent<ParticleSystem>();
        }
        Burst(name + "Burst", g.transform);
        return g;
    }

    static EvButton LevelButton(string name, Transform parent, float x, float y, GameObject notify, string function) =>
        Button(name, parent, x, y, 0.3f, 0.06f, notify, function);

    static GUIText[] Outlines(string name, Transform parent, float x, float y, int count = 2)
    {
        var outlines = new GUIText[count];
        // Each outline is shifted 0.002 further right per index and 0.002 down, at z 1 under the
        // text's 2. At 0.5, 0.65 the two default outlines sit at x 0.502 and 0.504, both at y
        // 0.648.
        for (int i = 0; i < count; i++) outlines[i] = Text(name + "Outline" + i, parent, x + 0.002f * (i + 1), y - 0.002f, "", 1);
        return outlines;
    }

    static GameObject BranchLike(string name, string tag, bool platform)
    {
        var g = Prefab(name);
        g.tag = tag;
        var script = g.AddComponent<branchController_Script>();
        // The leaves sit at the touch point, z 5, lifted 0.5; their transform is what the script
        // gets as the leaves' centre.
        var leaves = Obj("Leaves", g.transform, 0, 0.5f, 5);
        Mesh(leaves, "leaves");
        script.leavesCenterTransform = leaves.transform;
        if (platform)
        {
            // Platform leaves carry two materials and also serve as the platform's leaves object.
            leaves.GetComponent<Renderer>().materials = new[] { Mat("platform_leaves"), Mat("platform_leaves") };
            script.platformLeavesObject = leaves;
            // A platform's box at the touch point is 4 by 4 and a branch's 3 by 3, both 1 thick.
            Box(g, new Vector3(0, 0, 5), new Vector3(4, 1, 4));
        }
        else
        {
            // The bark sits halfway out, at z 2.5, between the trunk and the leaves at 5.
            var bark = Obj("Bark", g.transform, 0, 0, 2.5f);
            Mesh(bark, "bark");
            script.branchObj = bark;
            script.leavesObj = leaves;
            Box(g, new Vector3(0, 0, 5), new Vector3(3, 1, 3));
        }
        return g;
    }

    static GameObject FadePrefab<T>(string name, float lifeSpan) where T : MonoBehaviour
    {
        var g = Prefab(name);
        var fade = g.AddComponent<T>();
        // Only the two fade types get a white texture and a life span; any other T is added bare.
        if (fade is GUI_FadeFromWhiteBehavior from) { from.theTexture = new Texture2D("white"); from.lifeSpan = lifeSpan; }
        if (fade is GUI_FadeUpToWhiteBehavior up) { up.theTexture = new Texture2D("white"); up.lifeSpan = lifeSpan; }
        return g;
    }

    static GameObject PlayerPrefab()
    {
        var player = Prefab("Player");
        // Kinematic, so physics never pushes the player; its sphere has radius 1.
        player.tag = "Player";
        Body(player, true);
        Sphere(player, 1);
        var p = player.transform;
        var script = player.AddComponent<_playerControl_Script>();
        script.characters = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Each character is its own inactive prefab, not a child of the player. It gets a Hip
            // tagged PlayerHip 1 unit up, an Animator, and a mesh with a visibility script.
            var character = Prefab("Character" + (i + 1));
            Obj("Hip", character.transform, 0, 1, 0).tag = "PlayerHip";
            character.AddComponent<Animator>();
            var mesh = Obj("CharacterMesh", character.transform);
            Mesh(mesh, "character" + (i + 1));
            mesh.AddComponent<_playerVisibility_Script>();
            script.characters[i] = character;
        }
        // One zero offset per character, matching the two characters above.
        script.playerCenterOffset = new[] { Vector3.zero, Vector3.zero };
        script.fadeFromWhiteGUI_Half_Sec = FadePrefab<GUI_FadeFromWhiteBehavior>("FadeFromWhiteHalfSecond", 0.5f);
        // Shield, halo, fireball shield and billboard are children of the player, so they move
        // with it; only the halo gets no mesh.
        script.shieldObject = Obj("Shield", p);
        Mesh(script.shieldObject, "shield");
        script.shieldHalo = Obj("ShieldHalo", p);
        script.fireballShieldObject = Obj("FireballShield", p);
        Mesh(script.fireballShieldObject, "fireball");
        // Blue and red materials for the shield and the billboard, one pair per fire colour.
        script.blueShieldMaterial = Mat("blue_fire");
        script.redShieldMaterial = Mat("red_fire");
        script.billboardObject = Obj("Billboard", p);
        Mesh(script.billboardObject, "billboard");
        script.blueBillboardMaterial = Mat("blue_billboard");
        script.redBillboardMaterial = Mat("red_billboard");
        // Each fire and the invincible stars are one particle system under the player, wrapped in
        // its own activator.
        script.blueParticleEmitterScript = Activator("BlueFireParticles", p, Obj("BlueFire", p).AddComponent<ParticleSystem>());
        script.redParticleEmitterScript = Activator("RedFireParticles", p, Obj("RedFire", p).AddComponent<ParticleSystem>());
        script.invincibleParticleEmitterScript = Activator("InvincibleParticles", p, Obj("InvincibleStars", p).AddComponent<ParticleSystem>());
        script.sfxAudioSource = Sound("PlayerSound", p, AudioSourceTypes.SoundEffect);
        // The invincible loop's source is marked Music for its volume controller, unlike the
        // player's effects source.
        script.invincibleAudioSource = Sound("InvincibleMusic", p, AudioSourceTypes.Music);
        script.fireballAudioClip = Clip("fireball");
        script.invincibleAudioClip = Clip("invincible_loop");
        script.lightningAudioClip = Clip("lightning");
        script.iconBlueFire = new Texture2D("icon_blue_fire");
        script.iconRedFire = new Texture2D("icon_red_fire");
        script.iconInvincible = new Texture2D("icon_invincible");
        script.icon2x = new Texture2D("icon_2x");
        script.iconMagnet = new Texture2D("icon_magnet");
        // The magnet collider is a separate prefab: kinematic, with a radius-8 sphere, eight times
        // the player's.
        var magnet = Prefab("MagnetCollider");
        Body(magnet, true);
        Sphere(magnet, 8);
        magnet.AddComponent<MagneticColliderBehavior>();
        script.magnetModeColliderPrefab = magnet;
        return player;
    }

    /// <summary>An enemy on the trunk: its script, a branchController_Script, and the part the
    /// player touches, tagged Enemy, at local z = 5.</summary>
    static Obstacle Enemy(string name, float minimumHeight, bool betweenBranches, float spacing)
    {
        // The branchController_Script sits on the root. The body, tagged Enemy, sits at the touch
        // point with a 2-unit box and points back to the root through enemyColliderScript.
        var g = Prefab(name);
        var branch = g.AddComponent<branchController_Script>();
        var body = Obj(name + "Body", g.transform, 0, 0, 5);
        body.tag = "Enemy";
        // The material and the clip take the lower-cased name, so BeesNest uses beesnest.
        Mesh(body, name.ToLowerInvariant());
        Box(body, Vector3.zero, new Vector3(2, 2, 2));
        body.AddComponent<enemyColliderScript>().parentGameObject = g;
        var sound = Sound(name + "Sound", g.transform, AudioSourceTypes.SoundEffect, Clip(name.ToLowerInvariant()));
        // The name picks the behaviour; a name not listed here gets only the body, the branch
        // script and the sound.
        switch (name)
        {
            case "Snake":
                // The snake's script is given no audio source, though its sound object is still
                // built.
                var snake = g.AddComponent<snake_controller_script>();
                snake.snakeAnimation = body.AddComponent<Animator>();
                snake.snakeAnimationTransform = body.transform;
                snake.branchScript = branch;
                break;
            case "FlyingBird":
                var bird = g.AddComponent<flying_bird_controller_script>();
                bird.audioSource = sound;
                bird.birdAnimation = body.AddComponent<Animator>();
                bird.birdAnimationTransform = body.transform;
                bird.branchScript = branch;
                break;
            case "BlackBird":
                var black = g.AddComponent<flying_black_bird_controller_script>();
                black.audioSource = sound;
                black.birdAnimation = body.AddComponent<Animator>();
                black.birdAnimationTransform = body.transform;
                black.branchScript = branch;
                break;
            case "BeesNest":
                var bees = g.AddComponent<beesNestBehavior>();
                bees.audioSource = sound;
                // Two empty bee transforms under the body.
                bees.beePlanesTransform = new[] { Obj("Bees1", body.transform).transform, Obj("Bees2", body.transform).transform };
                break;
            case "BirdInNest":
                var nest = g.AddComponent<BirdinNestBehavior>();
                nest.audioSource = sound;
                nest.audioClips = new[] { Clip("squawk1"), Clip("squawk2") };
                nest.birdAnimation = body.AddComponent<Animator>();
                nest.branchControlScript = branch;
                nest.birdTransform = body.transform;
                // A 16-unit box around the bird at the touch point, holding the nest script.
                var range = Obj("NestRange", g.transform, 0, 0, 5);
                Box(range, Vector3.zero, new Vector3(16, 16, 16));
                range.AddComponent<BirdinNestRangeTriggerBehavior>().birdInNestScript = nest;
                break;
            case "Grasshopper":
                var hopper = g.AddComponent<GrasshopperOnBranchBehavior>();
                // The grasshopper uses the Animation component, not an Animator.
                hopper.grasshopperAnimation = body.AddComponent<Animation>();
                hopper.branchControlScript = branch;
                hopper.grasshopperTransform = body.transform;
                break;
        }
        // The minimum height, whether the enemy goes between branches, and the spacing it needs
        // travel with the prefab to the level.
        return new Obstacle { name = name, minimumHeight = minimumHeight, enemyObject = g, createBetweenBranches = betweenBranches, spacingRequired = spacing };
    }

    static void BuildMainLevel()
    {
        // The camera first: the level reads it when it wakes.
        var camera = MainCamera(0, 3, 36).gameObject;
        var cameraScript = camera.AddComponent<_cameraControl_Script>();
        // Both triggers are children of the camera. The game-over box, 24 by 2 by 24, sits 14
        // below it; the removal box, 40 by 4 by 40, lies 12 lower still and 11 further along z.
        var gameOver = Obj("Game_Over_Trigger", camera.transform, 0, -14, 20);
        gameOver.tag = "Game_Over_Trigger";
        Box(gameOver, Vector3.zero, new Vector3(24, 2, 24));
        // Kinematic bodies keep the triggers from falling.
        Body(gameOver, true);
        var removal = Obj("BranchRemovalTrigger", camera.transform, 0, -26, 31);
        Box(removal, Vector3.zero, new Vector3(40, 4, 40));
        Body(removal, true);
        // Its level script is linked at the very end, once that script exists.
        var removalScript = removal.AddComponent<branch_removal_script>();

        // Full screen at z 100, the highest layer in this scene, so it covers every other element
        // built here.
        var loading = Tex("LoadingScreen", null, 0.5f, 0.5f, 1, 1, 100);
        var goldenNuts = Obj("GoldenNutsHandler").AddComponent<GoldenNutsHandler>();

        // Progress bars.
        var bars = Obj("ProgressBarController").AddComponent<ProgressBarController>();
        // The first bar sits at 0.86 of the screen height, with each further bar 0.05 away;
        // stackUpWards is off.
        bars.startPosition = new Vector3(0.5f, 0.86f, 20);
        bars.barSpacing = 0.05f;
        bars.stackUpWards = false;
        var bar = Prefab("ProgressBar");
        var barScript = bar.AddComponent<ProgressBarGUIObject>();
        // The bar prefab's parts sit at z 0 under it: a 0.48 by 0.02 filler inside a 0.5 by 0.03
        // border, and the icon at -0.28, just past the border's left half-width of 0.25.
        barScript.borderGUI = Tex("ProgressBarBorder", bar.transform, 0, 0, 0.5f, 0.03f, 0);
        barScript.fillerGUI = Tex("ProgressBarFiller", bar.transform, 0, 0, 0.48f, 0.02f, 0);
        barScript.fillerGUITransform = barScript.fillerGUI.transform;
        barScript.iconGUI = Tex("ProgressBarIcon", bar.transform, -0.28f, 0, 0.05f, 0.03f, 0);
        barScript.iconTransform = barScript.iconGUI.transform;
        bars.progressBarGUIObjectPrefab = bar;

        // Power-up button and its highlight. The script anchors the button just below the screen;
        // the inset raises the whole button above that anchor.
        var powerupInset = new Rect(0, 192, 0, 0);
        var powerupButtonTexture = Tex("Powerup_Button", null, 0.89f, 0.1f, 0.2f, 0.11f, 30);
        // The button and its highlight share one inset, so the highlight stays over the raised
        // button.
        powerupButtonTexture.pixelInset = powerupInset;
        var powerupObject = powerupButtonTexture.gameObject;
        var powerup = powerupObject.AddComponent<powerupButton_Behavior>();
        powerup.audioSource = Sound("PowerupButtonSound", null, AudioSourceTypes.SoundEffect, Clip("powerup_button"));
        powerup.redTexture = new Texture2D("powerup_red_fire");
        powerup.blueTexture = new Texture2D("powerup_blue_fire");
        powerup.invincibleTexture = new Texture2D("powerup_invincible");
        powerup.lightningTexture = new Texture2D("powerup_lightning");
        powerup.nullTexture = new Texture2D("powerup_none");
        // As a child at local z 1, the highlight lies just above the button's 30.
        var highlightTexture = Tex("Powerup_Highlight", powerupObject.transform, 0, 0, 1, 1, 1);
        highlightTexture.pixelInset = powerupInset;
        powerup.highlightGUI = highlightTexture.gameObject;

        // HUD: height and nuts, power-up length, countdown.
        var hudText = Text("HeightAndNuts", null, 0.12f, 0.95f);
        var heightAndNuts = hudText.gameObject.AddComponent<HeightAndNutsBehavior>();
        heightAndNuts.thisGUIText = hudText;
        // Two outlines at the same spot as the HUD text; the end screen later takes both by index.
        heightAndNuts.outlineGUITexts = Outlines("HeightAndNuts", null, 0.12f, 0.95f);
        var hud = Obj("HUD").AddComponent<_onScreenGUI_Behavior>();
        hud.heightAndNutsTextScript = heightAndNuts;
        var lengthText = Text("PowerupLength", null, 0.5f, 0.65f);
        var powerupLength = lengthText.gameObject.AddComponent<PowerupLengthTextBehavior>();
        powerupLength.outlineGUITexts = Outlines("PowerupLength", null, 0.5f, 0.65f);
        var countdownObject = Obj("Countdown");
        var countdown = countdownObject.AddComponent<Countdown_Behavior>();
        countdown.countdownGUITexture = Tex("CountdownNumber", countdownObject.transform, 0.5f, 0.5f, 0.2f, 0.1f, 50);
        // The highlight sits one layer under the number, 49 against 50.
        countdown.countdownHighlightGUITexture = Tex("CountdownHighlight", countdownObject.transform, 0.5f, 0.5f, 0.2f, 0.1f, 49);
        countdown.count3 = new Texture2D("count3");
        countdown.count2 = new Texture2D("count2");
        countdown.count1 = new Texture2D("count1");

        // Created bare this early so the pause button and the sound switches can name it as the
        // object to notify; its level script is added later.
        var levelObject = new GameObject("__LevelControl");

        // Pause menu, sliding down from above.
        var pauseObject = Obj("PauseMenu");
        var pm = pauseObject.transform;
        var pauseMenu = pauseObject.AddComponent<pauseMenuBehavior>();
        pauseMenu.loadingScreen = loading;
        // The pause button is not under the menu; it notifies the level object with PauseGame.
        var pauseButton = Button("PauseButton", null, 0.92f, 0.95f, 0.1f, 0.05f, levelObject, "PauseGame");
        pauseMenu.pauseButton = pauseButton;
        // Resume and main menu notify the menu itself, while the two switches notify the level
        // object.
        pauseMenu.resumeGUI = LevelButton("ResumeButton", pm, 0.5f, 0.6f, pauseObject, "HideMenu");
        pauseMenu.mainMenuGUI = LevelButton("PauseMainMenuButton", pm, 0.5f, 0.5f, pauseObject, "LoadMainMenu");
        pauseMenu.sfxSwitch = Switch("PauseSoundSwitch", pm, 0.35f, 0.38f, levelObject, "EnableSoundEffects");
        pauseMenu.musicSwitch = Switch("PauseMusicSwitch", pm, 0.65f, 0.38f, levelObject, "EnableMusic");
        // The background at z 39 lies under the title at 41.
        pauseMenu.allGUITextures = new[] { Tex("PauseBackground", pm, 0.5f, 0.5f, 0.8f, 0.5f, 39) };
        pauseMenu.allGUITexts = new[] { Text("PauseTitle", pm, 0.5f, 0.7f, "Paused", 41) };

        // End screen.
        var endObject = Obj("EndScreen");
        var e = endObject.transform;
        var end = endObject.AddComponent<endGUIBehavior>();
        // End-screen layers run from 60 for the background up to 64 for the badge highlight, all
        // above the pause menu.
        end.backgroundGUI = Tex("EndBackground", e, 0.5f, 0.5f, 0.9f, 0.7f, 60);
        end.gameOverText = Tex("GameOverText", e, 0.5f, 0.8f, 0.6f, 0.08f, 61);
        end.heightDescText = Text("EndHeightDesc", e, 0.3f, 0.68f, "Height", 62);
        end.heightValueText = Text("EndHeightValue", e, 0.7f, 0.68f, "", 62);
        end.nutsDescText = Text("EndNutsDesc", e, 0.3f, 0.6f, "Nuts", 62);
        end.nutsValueText = Text("EndNutsValue", e, 0.7f, 0.6f, "", 62);
        end.highScoreDescText = Text("EndHighScoreDesc", e, 0.3f, 0.52f, "High Score", 62);
        end.highScoreValueText = Text("EndHighScoreValue", e, 0.7f, 0.52f, "", 62);
        end.dividingLine = Tex("EndDividingLine", e, 0.5f, 0.46f, 0.7f, 0.005f, 61);
        end.unlockedDescText = Text("EndUnlockedDesc", e, 0.5f, 0.42f, "Unlocked", 62);
        end.unlockedValueText = Text("EndUnlockedValue", e, 0.5f, 0.36f, "", 62);
        var badge = Tex("HighScoreBadge", e, 0.8f, 0.52f, 0.15f, 0.08f, 63);
        // The badge's script and the end screen share one highlight texture.
        var badgeScript = badge.gameObject.AddComponent<highScoreBadgeBehavior>();
        badgeScript.stampSoundEffect = Sound("StampSound", e, AudioSourceTypes.SoundEffect, Clip("stamp"));
        end.highScoreBadgeHighlight = Tex("HighScoreBadgeHighlight", e, 0.8f, 0.52f, 0.15f, 0.08f, 64);
        badgeScript.highlightGUITexture = end.highScoreBadgeHighlight;
        badgeScript.highlightTransform = end.highScoreBadgeHighlight.transform;
        end.highScoreBadgeGUI = badge;
        end.highScoreBadgeScript = badgeScript;
        // The end screen also gets the pause and power-up textures, plus the HUD text with its two
        // outlines.
        end.pauseButton = pauseButton.GetComponent<GUITexture>();
        end.powerUpButton = powerupObject.GetComponent<GUITexture>();
        // Indices 0 and 1 rely on the default count of 2 in Outlines.
        end.nutStatsText = new[] { hudText, heightAndNuts.outlineGUITexts[0], heightAndNuts.outlineGUITexts[1] };
        end.loadingGUI = loading;
        end.playAgainButton = LevelButton("PlayAgainButton", e, 0.3f, 0.22f, endObject, "ReloadLevel");
        end.mainMenuButton = LevelButton("EndMainMenuButton", e, 0.7f, 0.22f, endObject, "LoadMainMenu");
        end.continueButton = LevelButton("ContinueButton", e, 0.5f, 0.22f, endObject, "LoadBuyScreen");

        // Lights, thunder, sound and the weather.
        var thunder = ThemeLights(false);

        // Added only now, when every object it is given exists.
        var level = levelObject.AddComponent<_levelControl_Script>();
        level.mainCamera = camera;
        level.loadingScreen = loading;
        level.goldenNutsScript = goldenNuts;
        level.progressBarControllerScript = bars;
        level.pauseButtonGUI = pauseButton.GetComponent<GUITexture>();
        level.pauseMenuScript = pauseMenu;
        level.onScreenGUIScript = hud;
        level.endGUIScript = end;
        level.countdownScript = countdown;
        level.PowerupLengthController = powerupLength;
        level.thunderAudioController = thunder;
        level.forestAudioSource = Sound("ForestSound", null, AudioSourceTypes.SoundEffect);
        // The forest source starts with no clip and loops.
        level.forestAudioSource.loop = true;
        level.forestAudioClip = Clip("forest");
        level.stormyForestAudioClip = Clip("stormy_forest");
        level.fireworksAudioSource = Sound("FireworksSound", null, AudioSourceTypes.SoundEffect, Clip("fireworks"));
        level.musicAudioSource = Sound("Music", null, AudioSourceTypes.Music);
        level.endThemeClip = Clip("end_theme");
        level.musicTracks = new[] { Clip("music_track1"), Clip("music_track2") };
        level.branchItemAudioSource = Sound("BranchSound", null, AudioSourceTypes.SoundEffect);
        level.trampolineSoundClip = Clip("trampoline");
        level.springSoundClip = Clip("spring");
        level.branchHopSoundClip = Clip("branch_hop");
        level.breakingPlatformSoundClip = Clip("breaking_platform");
        level.nutsLossAudioSource = Sound("NutsLossSound", null, AudioSourceTypes.SoundEffect);
        level.dieSoundClip = Clip("die");
        level.loseNutsSoundClip = Clip("lose_nuts");
        level.loseShieldSoundClip = Clip("lose_shield");
        // Both weather systems sit at local z 10 under the camera and move with it; playOnAwake is
        // off, so neither starts on load.
        level.environmentalParticleEmitter = Particles("EnvironmentalParticles", camera.transform, 0, 0, 10);
        level.environmentalRainParticleEmitter = Particles("RainParticles", camera.transform, 0, 0, 10);
        level.environmentalParticleEmitter.playOnAwake = level.environmentalRainParticleEmitter.playOnAwake = false;

        // The tree's pieces.
        level.treeSection = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Two trunk sections tagged Trunk. Each box is 12 wide, twice the trunk's radius of 6,
            // and runs from 0 to 40 up, centred at 20.
            var section = Prefab("TreeSection" + (i + 1));
            section.tag = "Trunk";
            Mesh(section, "trunk");
            Box(section, new Vector3(0, 20, 0), new Vector3(12, 40, 12));
            level.treeSection[i] = section;
        }
        // Both branch kinds share the Branch tag.
        level.branch = new[] { BranchLike("Branch", "Branch", false), BranchLike("LongBranch", "Branch", false) };
        level.platforms = new[] { BranchLike("Platform", "Platform", true) };
        var moving = BranchLike("MovingPlatform", "Platform", true);
        // A moving platform is an ordinary platform plus movingPlatformBehavior.
        moving.AddComponent<movingPlatformBehavior>();
        level.movingPlatforms = new[] { moving };
        var breaking = BranchLike("BreakingPlatform", "Platform", true);
        var planks = new Rigidbody[3];
        for (int i = 0; i < planks.Length; i++)
        {
            // Three kinematic planks side by side at x -1, 0 and 1, at the touch point.
            var plank = Obj("Plank" + (i + 1), breaking.transform, i - 1, 0, 5);
            Mesh(plank, "plank");
            planks[i] = Body(plank, true);
        }
        breaking.AddComponent<breakingPlatform_Behavior>().plankRigidbody = planks;
        level.breakingPlatforms = new[] { breaking };
        // Minimum heights climb from 30 for the bees' nest to 300 for the black bird. Only the two
        // flying birds go between branches, and only the nest bird and the black bird need
        // spacing, 20 and 40.
        level.obstacle = new[]
        {
            Enemy("BeesNest", 30, false, 0), Enemy("Snake", 50, false, 0), Enemy("Grasshopper", 100, false, 0),
            Enemy("FlyingBird", 150, true, 0), Enemy("BirdInNest", 200, false, 20), Enemy("BlackBird", 300, true, 40),
        };

        var nut = Prefab("Nut");
        nut.tag = "Nut";
        Mesh(nut, "nut");
        Sphere(nut, 1);
        var nutScript = nut.AddComponent<nutBehavior_Script>();
        nutScript.haloObject = Obj("Halo", nut.transform);
        Mesh(nutScript.haloObject, "halo");
        nutScript.haloObject.AddComponent<halo_behavior>();
        nutScript.lightningSphere = Obj("LightningSphere", nut.transform);
        Mesh(nutScript.lightningSphere, "lightning_sphere");
        nutScript.invincibleParticles = Activator("InvincibleNutParticles", nut.transform, Obj("Stars", nut.transform).AddComponent<ParticleSystem>());
        // Eight material fields are set by name through reflection. Each name must be a public
        // field of nutBehavior_Script, or GetField returns null and SetValue throws.
        foreach (var (field, name) in new[] { ("defaultMaterial", "nut"), ("defaultHaloMaterial", "halo"), ("blueShieldMaterial", "blue_fire_nut"),
                     ("blueHaloMaterial", "blue_halo"), ("redShieldMaterial", "red_fire_nut"), ("redHaloMaterial", "red_halo"),
                     ("invincibleMaterial", "invincible_nut"), ("lightningMaterial", "lightning_nut") })
            typeof(nutBehavior_Script).GetField(field).SetValue(nutScript, Mat(name));
        level.nut = nut;

        var nutLoss = Prefab("LostNut");
        Mesh(nutLoss, "nut");
        // The lost nut is a free body that falls under gravity; it has no collider.
        Body(nutLoss, false);
        nutLoss.AddComponent<nutLossBehavior_Script>();
        level.nutLoss = nutLoss;

        var golden = Prefab("GoldenNut");
        golden.tag = "Golden_Nut";
        Mesh(golden, "golden_nut");
        Sphere(golden, 1);
        golden.AddComponent<goldenNutBehavior_Script>().goldenSparkleParticles =
            Activator("GoldenSparkles", golden.transform, Obj("Sparkles", golden.transform).AddComponent<ParticleSystem>());
        level.goldenNut = golden;

        level.bonusItems = new GameObject[3];
        // Order matters: bonusItems[i] carries the tag bonusTags[i], that is 2x, Magnet, then
        // Shield.
        string[] bonusTags = { "2x", "Magnet", "Shield" };
        for (int i = 0; i < bonusTags.Length; i++)
        {
            var bonus = Prefab("Bonus" + bonusTags[i]);
            bonus.tag = bonusTags[i];
            Mesh(bonus, "bonus_" + bonusTags[i]);
            Sphere(bonus, 1);
            bonus.AddComponent<spinBehavior>();
            level.bonusItems[i] = bonus;
        }
        level.trampoline = Prefab("Trampoline");
        level.springObj = Prefab("Spring");
        foreach (var item in new[] { level.trampoline, level.springObj })
        {
            item.tag = "Trampoline";
            // Trampoline and spring share the Trampoline tag. Each mesh sits at the touch point,
            // 0.5 up, with the lower-cased name as its material.
            Mesh(Obj(item.name + "Mesh", item.transform, 0, 0.5f, 5), item.name.ToLowerInvariant());
        }
        var lightningFlash = Prefab("LightningFullScreen");
        var flash = lightningFlash.AddComponent<lightning_FullScreenBehavior>();
        // The bolt at z 90 lies under the white flash at 91.
        flash.lightningGUI = Tex("LightningBolt", lightningFlash.transform, 0.5f, 0.5f, 1, 1, 90);
        flash.whiteFlashGUI = Tex("WhiteFlash", lightningFlash.transform, 0.5f, 0.5f, 1, 1, 91);
        level.fullScreenLightningGUI = lightningFlash;
        var powerupInfo = Prefab("PowerupInfo");
        // Scaled to 0.9 by 0.6 of the screen; its EvButton names ClosePowerupInfo but is given no
        // object to notify.
        powerupInfo.transform.localScale = new Vector3(0.9f, 0.6f, 1);
        powerupInfo.AddComponent<GUITexture>();
        powerupInfo.AddComponent<EvButton>().functionToCall = "ClosePowerupInfo";
        level.powerupInfoGUIPrefab = powerupInfo;
        level.powerupInfoRightyTexture = new Texture2D("powerup_info_right_handed");
        level.powerupInfoLeftyTexture = new Texture2D("powerup_info_left_handed");
        level.sparkleParticles = SparklePrefab("Sparkle");
        level.specialSparkleParticles = SparklePrefab("SpecialSparkle");
        level.largeSparkleParticles = SparklePrefab("LargeSparkle");
        // Only the leaf particles carry their own renderer and system.
        level.leafParticles = SparklePrefab("LeafParticles", true);
        level.smokePuffParticles = SparklePrefab("SmokePuff");

        var ring = Prefab("HighScoreRing");
        Mesh(ring, "high_score_ring");
        ring.AddComponent<spinBehavior>();
        level.highScoreRing = ring;
        var fireworks = Prefab("FireworksRing");
        var fireworksScript = fireworks.AddComponent<fireworks_ring_behavior>();
        fireworksScript.sparkParticles = new[] { Obj("Sparks1", fireworks.transform).AddComponent<ParticleSystem>(),
            Obj("Sparks2", fireworks.transform).AddComponent<ParticleSystem>() };
        var bubble = Prefab("Firework");
        var bubbleScript = bubble.AddComponent<fireworksBubbleBehavior>();
        bubbleScript.audioSource = bubble.AddComponent<AudioSource>();
        bubbleScript.fireworkEmitter = bubble.AddComponent<ParticleSystem>();
        // Each firework emits between 20 and 40 particles.
        bubbleScript.minParticlesToEmit = 20;
        bubbleScript.maxParticlesToEmit = 40;
        fireworksScript.fireworksParticles = bubble;
        level.fireworksRing = fireworks;

        var announcement = Prefab("Announcement");
        announcement.AddComponent<GUIText>();
        var announcementScript = announcement.AddComponent<announcementTextBehavior>();
        // The highlight and the outlines are children of the announcement, at its own spot.
        announcementScript.highlightGUITextObject = Text("AnnouncementHighlight", announcement.transform, 0, 0, "", 1).gameObject;
        announcementScript.outlineTexts = Outlines("Announcement", announcement.transform, 0, 0);
        announcementScript.defaultFontColor = new Color(1, 0.85f, 0.3f);
        announcementScript.whiteFontColor = Color.white;
        level.announcementTextGUI = announcement;

        // One-second fades for the level, next to the player's half-second one.
        level.fadeFromWhiteGUI = FadePrefab<GUI_FadeFromWhiteBehavior>("FadeFromWhite", 1);
        level.fadeUpToWhiteGUI = FadePrefab<GUI_FadeUpToWhiteBehavior>("FadeUpToWhite", 1);

        level.levelTheme = new Theme[ThemeNames.Length];
        // One theme per name. Its materials and skybox are the base names with the theme name
        // appended, so a theme n uses bark_n and Skybox_n.
        for (int i = 0; i < ThemeNames.Length; i++)
        {
            var n = ThemeNames[i];
            // Each theme's detail is a mushroom prefab tagged LevelDetailObject, with a 2-unit box
            // and a branchController_Script.
            var detail = Prefab("Mushroom_" + n);
            detail.tag = "LevelDetailObject";
            Mesh(detail, "mushroom_" + n);
            Box(detail, Vector3.zero, new Vector3(2, 2, 2));
            detail.AddComponent<branchController_Script>();
            level.levelTheme[i] = new Theme
            {
                name = n,
                treeSectionMaterial = new[] { Mat("bark_" + n) },
                liteTreeTopLeafMaterial = Mat("tree_top_leaves_" + n),
                branchBarkMaterial = new[] { Mat("branch_bark_" + n) },
                branchLeafBallMaterial = new[] { Mat("leaf_ball_" + n) },
                branchLeafParticleMaterial = new[] { Mat("leaf_particles_" + n) },
                environmentalParticleMaterial = Mat("particles_" + n),
                levelDetailObject = new[] { detail },
                themeSkybox = Mat("Skybox_" + n),
            };
        }
        var treeTop = Prefab("LiteTreeTop");
        treeTop.tag = "LiteTreeTop";
        // The lite tree top has a wide 30 by 2 by 30 box; its leaves sit 4 above the trunk part.
        Box(treeTop, Vector3.zero, new Vector3(30, 2, 30));
        var treeTopScript = treeTop.AddComponent<tree_top_for_lite_version_behavior>();
        treeTopScript.trunkObject = Obj("TreeTopTrunk", treeTop.transform);
        Mesh(treeTopScript.trunkObject, "tree_top_trunk");
        treeTopScript.leavesObject = Obj("TreeTopLeaves", treeTop.transform, 0, 4, 0);
        Mesh(treeTopScript.leavesObject, "tree_top_leaves");
        level.liteTreeTop = treeTop;
        level.mainChar = PlayerPrefab();

        // The links back to the level script are set last, once the script exists.
        removalScript.levelControlScript = level;
        hud.levelControlScript = level;
        end.levelControlScript = level;
        pauseMenu.levelControlScript = level;
    }
}
