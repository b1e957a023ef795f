/*
 * Drives the title menu through the scripted Game, from boot and first-launch settings through
 * screen navigation, theme swiping, options, unlockables and the routes into a level. Each test
 * starts a new Game, optionally with seeded prefs or the lite flag, and most prefix their commands
 * with Ready so the menu is up before taps and swipes. Results come from the text Run returns and
 * the prefs the menu writes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleMenuTests
{
    /// <summary>
    /// One second outlasts the boot splash, which is still up at 0.2 s and gone after a further
    /// second.
    /// </summary>
    const string Ready = "wait 1; ";

    static string Show(Game game) => game.Run("show");

    [Fact]
    public void BootShowsSplashWhileThemesPreloadAndWritesFirstLaunchSettings()
    {
        using var game = new Game();
        // A boot with no saved prefs writes defaults: sounds on, right-handed, the trampoline
        // height of 150, six unlockable items and the lite flag off.
        Assert.Contains("texture SplashScreen", game.Run("wait 0.2; show"));
        Assert.DoesNotContain("SplashScreen", game.Run("wait 1; show"));
        Assert.DoesNotContain("LiteBadge", Show(game));
        Assert.Equal(1, PlayerPrefs.GetInt("sound_effects_on"));
        Assert.Equal(1, PlayerPrefs.GetInt("music_on"));
        Assert.Equal(1, PlayerPrefs.GetInt("right_handed"));
        Assert.Equal(150, PlayerPrefs.GetInt("unlockHeight_Trampoline"));
        Assert.Equal(6, PlayerPrefs.GetInt("numberOfUnlockableItems"));
        Assert.Equal(0, PlayerPrefs.GetInt("lite_version"));
        Assert.Equal("1.5.0", PlayerPrefs.GetString("version"));
    }

    [Fact]
    public void ComingBackFromALevelShowsLoadingInsteadOfSplash()
    {
        // just_finished_level swaps the splash for the loading screen and is deleted, so it
        // affects one boot only.
        using var game = new Game(prefs: "int\tjust_finished_level = 1; string\tversion = 1.5.0");
        var screen = game.Run("wait 0.2; show");
        Assert.Contains("texture LoadingScreen", screen);
        Assert.DoesNotContain("SplashScreen", screen);
        Assert.False(PlayerPrefs.HasKey("just_finished_level"));
    }

    [Fact]
    public void LiteStartShowsTheBadge()
    {
        using var game = new Game(lite: true);
        Assert.Contains("texture LiteBadge", game.Run(Ready + "show"));
        Assert.Equal(1, PlayerPrefs.GetInt("lite_version"));
    }

    [Fact]
    public void FirstLaunchResetsProgressButKeepsSavedSettings()
    {
        // An old saved version resets progress, clearing golden nuts and removing metric, while
        // the sound setting survives; a newer known version keeps golden nuts and is rewritten to
        // the current one.
        using var game = new Game(prefs: "string\tversion = 1.0; int\tsound_effects_on = 0; int\tgolden_nuts = 9; int\tmetric = 1");
        game.Run(Ready);
        Assert.Equal(0, PlayerPrefs.GetInt("sound_effects_on"));
        Assert.Equal(0, PlayerPrefs.GetInt("golden_nuts"));
        Assert.False(PlayerPrefs.HasKey("metric"));

        using var known = new Game(prefs: "string\tversion = 1.1.0; int\tgolden_nuts = 9");
        known.Run(Ready);
        Assert.Equal(9, PlayerPrefs.GetInt("golden_nuts"));
        Assert.Equal("1.5.0", PlayerPrefs.GetString("version"));
    }

    [Fact]
    public void ScreensSlideFromTheMainScreenAndBack()
    {
        using var game = new Game();
        // About slides in over a white background without the play button; a swipe there leaves
        // theme 0, while the same swipe on the main screen below selects theme 1.
        var about = game.Run(Ready + "tap AboutButton; wait 0.5; show");
        Assert.Contains("text AboutText", about);
        Assert.Contains("texture WhiteBackground", about);
        Assert.DoesNotContain("PlayButton", about);
        game.Run("swipe SwipeSurface 400; wait 0.5");
        Assert.Equal(0, PlayerPrefs.GetInt("theme"));

        // Instructions opened from About show no play button; its back button returns to the main
        // screen.
        var instructions = game.Run("tap InstructionsButton; wait 0.2; show");
        Assert.Contains("text InstructionsText", instructions);
        Assert.DoesNotContain("InstructionsPlayButton", instructions);

        var main = game.Run("tap InstructionsBack; wait 0.5; show");
        Assert.Contains("texture PlayButton", main);
        Assert.DoesNotContain("WhiteBackground", main);
        game.Run("swipe SwipeSurface 400; wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("theme"));

        // Options and Unlockables each open from the main screen, the second reached after backing
        // out of the first.
        Assert.Contains("texture OptionsBack", game.Run("tap OptionsButton; wait 0.5; show"));
        Assert.Contains("text HighScoreText", game.Run("tap OptionsBack; wait 0.5; tap UnlockablesButton; wait 0.5; show"));
    }

    [Fact]
    public void ThemesChangeBySwipeClampAtTheEndsAndRelightTheStorm()
    {
        using var game = new Game();
        // A leftward swipe at theme 0 and a short swipe of 100 both keep theme 0; a 400 swipe
        // moves to Sunset with its sky and particles.
        game.Run(Ready + "swipe SwipeSurface -400; wait 0.5");
        Assert.Equal(0, PlayerPrefs.GetInt("theme"));
        game.Run("swipe SwipeSurface 100; wait 0.5");
        Assert.Equal(0, PlayerPrefs.GetInt("theme"));

        var sunset = game.Run("swipe SwipeSurface 400; wait 0.5; show");
        Assert.Contains("text ThemeTitle1: \"Sunset\"", sunset);
        Assert.Contains("sky Skybox_Sunset", sunset);
        Assert.Contains("particles EnvironmentalParticles Particles_Sunset", sunset);

        // On the strip a negative swipe moves forward; three of them from theme 1 stop at 3, the
        // last theme.
        var storm = game.Run("swipe ThemeStrip -400; swipe ThemeStrip -400; swipe ThemeStrip -400; wait 0.5; show");
        Assert.Equal(3, PlayerPrefs.GetInt("theme"));
        Assert.Contains("sky Skybox_Thunderstorm", storm);
        Assert.Contains("particles RainParticles", storm);
        Assert.DoesNotContain("particles EnvironmentalParticles", storm);
        Assert.Contains("sound ForestSound stormy_forest", storm);
        // The storm replaces environmental particles with rain, plays the stormy forest sound and
        // dims the main light to 0.50.
        Assert.Contains("light MainLight 0.50", storm);

        var lightning = GameObject.Find("LightningLight").GetComponent<Light>();
        bool flashed = false;
        // Up to 480 single frames are stepped until the lightning light turns on, after which
        // thunder must be playing.
        for (int i = 0; i < 8 * 60 && !flashed; i++)
        {
            Engine.Frame();
            flashed = lightning.enabled;
        }
        Assert.True(flashed);
        Assert.True(GameObject.Find("Thunder").GetComponent<AudioSource>().isPlaying);

        // Stepping back to theme 2 restores the forest sound and full light.
        var forest = game.Run("swipe ThemeStrip 400; wait 0.5; show");
        Assert.Equal(2, PlayerPrefs.GetInt("theme"));
        Assert.Contains("sound ForestSound forest", forest);
        Assert.Contains("light MainLight 1.00", forest);
    }

    [Fact]
    public void OptionSwitchesShowSavedValuesAndMuteBySourceType()
    {
        // The options screen shows the seeded left-handed setting; tapping the switch saves 1 and
        // shows the right side.
        using var game = new Game(prefs: "string\tversion = 1.5.0; int\tright_handed = 0; int\tsound_effects_on = 1; int\tmusic_on = 1");
        var options = game.Run(Ready + "tap OptionsButton; wait 0.5; show");
        Assert.Contains("on left side", options);
        Assert.Equal("RightHandedSwitch_off", GameObject.Find("RightHandedSwitch").GetComponent<GUITexture>().texture.name);

        Assert.Contains("on right side", game.Run("tap RightHandedSwitch; show"));
        Assert.Equal(1, PlayerPrefs.GetInt("right_handed"));

        // Turning effects off mutes the forest and thunder sources; after music off and effects
        // back on, nothing in the output is marked muted.
        Assert.Contains("sound ForestSound forest muted", game.Run("tap SoundSwitch; show"));
        Assert.Equal(0, PlayerPrefs.GetInt("sound_effects_on"));
        Assert.True(GameObject.Find("Thunder").GetComponent<AudioSource>().mute);

        Assert.DoesNotContain("muted", game.Run("tap MusicSwitch; tap SoundSwitch; show"));
        Assert.Equal(0, PlayerPrefs.GetInt("music_on"));
        Assert.Equal(1, PlayerPrefs.GetInt("sound_effects_on"));
    }

    [Fact]
    public void UnlockablesListItemsAndTheGoldenNutsPopupHoldsTheMenu()
    {
        // High score 151.6 is shown rounded to 152, and the golden nut row shows the seeded count
        // of 9.
        using var game = new Game(prefs: "string\tversion = 1.5.0; int\tunlockable0 = 1; int\tgolden_nuts = 9; float\thigh_score = 151.6");
        var screen = game.Run(Ready + "tap UnlockablesButton; wait 0.5; show");
        Assert.Contains("text UnlockedStatus0: \"UNLOCKED\"", screen);
        Assert.Contains("text UnlockedDesc0: \"Reach height of 150\"", screen);
        Assert.Contains("text UnlockedStatus1: \"LOCKED\"", screen);
        Assert.Contains("text UnlockedDesc4: \"Destroy 5 enemies\"", screen);
        Assert.Contains("text UnlockedStatus6: \"9 Found\"", screen);
        Assert.Contains("text HighScoreText: \"High Score: 152\"", screen);

        // The popup disables its button, so a second tap adds no second popup; OK closes it and
        // enables the button again.
        var popup = game.Run("tap GoldenInfoButton; wait 0.5; show");
        Assert.Contains("All nuts worth double!", popup);
        Assert.Contains("texture InfoPopupOkButton", popup);
        var button = (EvButton)GameObject.Find("GoldenInfoButton").GetComponent(typeof(EvButton));
        Assert.False(button.IsClickingEnabled());
        game.Run("tap GoldenInfoButton; wait 0.5");
        Assert.Single(Engine.ActiveObjects(), g => g.name == "InfoPopup(Clone)");

        Assert.DoesNotContain("InfoPopup", game.Run("tap InfoPopupOkButton; wait 0.5; show"));
        Assert.True(button.IsClickingEnabled());
    }

    [Fact]
    public void PlayLeadsThroughInstructionsFirstThenStraightIn()
    {
        using var game = new Game();
        // The first play routes through instructions and stores played_before, so a later game
        // goes straight to the level.
        var instructions = game.Run(Ready + "tap PlayButton; wait 0.5; show");
        Assert.Contains("texture InstructionsPlayButton", instructions);
        var loading = game.Run("tap InstructionsPlayButton; show");
        Assert.Contains("main_level", loading);
        Assert.Contains("texture LoadingScreen", loading);
        Assert.Equal(1, PlayerPrefs.GetInt("played_before"));

        using var again = new Game(prefs: "string\tversion = 1.5.0; int\tplayed_before = 1");
        Assert.Contains("main_level", again.Run(Ready + "tap PlayButton"));
    }

    [Fact]
    public void FourGoldenNutsOpenTheCharacterPopup()
    {
        // With four golden nuts, play opens the character popup instead of the level; closing it
        // enables play again, and picking the second character stores 1.
        using var game = new Game(prefs: "string\tversion = 1.5.0; int\tplayed_before = 1; int\tgolden_nuts = 4");
        var popup = game.Run(Ready + "tap PlayButton; wait 0.5; show");
        Assert.Contains("texture Character2Button", popup);
        Assert.DoesNotContain("main_level", popup);

        var closed = game.Run("tap CharacterCloseButton; wait 0.5; show");
        Assert.DoesNotContain("Character2Button", closed);
        Assert.True(((EvButton)GameObject.Find("PlayButton").GetComponent(typeof(EvButton))).IsClickingEnabled());

        Assert.Contains("main_level", game.Run("tap PlayButton; wait 0.5; tap Character2Button"));
        Assert.Equal(1, PlayerPrefs.GetInt("character"));
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        using var game = new Game();
        // The website button cannot be tapped from the main screen and opens nothing; from About
        // the three link buttons each open an http address.
        var outOfSight = game.Run(Ready + "tap WebsiteButton");
        Assert.Contains("[device] cannot do 'tap WebsiteButton'", outOfSight);
        Assert.DoesNotContain("[url]", outOfSight);
        var urls = game.Run("tap AboutButton; wait 0.5; tap WebsiteButton; tap FacebookButton; tap TwitterButton");
        Assert.Equal(3, urls.Split('\n').Count(l => l.StartsWith("[url] http")));
        Assert.Contains("facebook", urls);
        Assert.Contains("twitter", urls);
    }
}
