/*
 * Checks pausing in the main level. It covers what pauses it (the button, Escape, losing focus,
 * suspension), when nothing pauses (while loading and on the end screen), the resume countdown,
 * pausing again on return, the sound and music switches, and leaving for the title menu.
 * AssertPaused holds what every paused screen must show: the pause menu, no pause button, silenced
 * audio and a time scale of 0.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
    static EvButton PauseButton => Game.Script<EvButton>("PauseButton");

    static void AssertPaused(string screen)
    {
        Assert.Contains("text PauseTitle: \"Paused\"", screen);
        Assert.Contains("texture ResumeButton", screen);
        Assert.DoesNotContain("texture PauseButton", screen);
        Assert.Contains("audio silent", screen);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseButtonEscapeAndLosingFocusPause()
    {
        using var game = Game.Level();
        var screen = game.Run("tap PauseButton; wait 0.5; show");
        AssertPaused(screen);
        // Only the button test also checks that audio reports paused.
        Assert.Contains("audio paused", screen);
        // With time scale at 0, the player does not move during a second of waiting.
        float y = GameObject.FindWithTag("Player").transform.position.y;
        game.Run("wait 1");
        Assert.Equal(y, GameObject.FindWithTag("Player").transform.position.y);

        // Escape, focus loss and suspension each get a fresh level, since the first one is left
        // paused.
        using var escape = Game.Level();
        AssertPaused(escape.Run("key Escape; wait 0.5; show"));
        using var focus = Game.Level();
        AssertPaused(focus.Run("focus false; wait 0.5; show"));
        using var suspend = Game.Level();
        AssertPaused(suspend.Run("pause true; wait 0.5; show"));
    }

    [Fact]
    public void NothingPausesWhileLoadingOrOnTheEndScreen()
    {
        using var game = new Game(prefs: "string\tversion = 1.5.0; int\tplayed_before = 1");
        // Losing and regaining focus while the level loads does not pause it. After the fall ends
        // the run, losing focus again leaves time running too.
        game.Run("wait 1; tap PlayButton; wait 0.1; focus false; focus true; wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Climber.Climb(10);
        Climber.Fall(20);
        Assert.Null(GameObject.FindWithTag("Player"));
        Assert.DoesNotContain("PauseTitle", game.Run("focus false; wait 0.5; show"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ResumeCountsDownOnRealTimeThenPlays()
    {
        using var game = Game.Level();
        // Resume starts a countdown rather than play. With time scale at 0 and no audio line, it
        // still shows count3 after half a second and count2 a second later, so it runs on real
        // time and play returns after three seconds.
        var countdown = game.Run("tap PauseButton; wait 0.5; tap ResumeButton; wait 0.5; show");
        Assert.DoesNotContain("PauseTitle", countdown);
        Assert.Contains("texture CountdownNumber", countdown);
        Assert.Equal("count3", GameObject.Find("CountdownNumber").GetComponent<GUITexture>().texture.name);
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("audio", countdown);
        game.Run("wait 1");
        Assert.Equal("count2", GameObject.Find("CountdownNumber").GetComponent<GUITexture>().texture.name);

        var playing = game.Run("wait 2; show");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("texture PauseButton", playing);
        Assert.DoesNotContain("CountdownNumber", playing);

        // Escape while paused resumes through the same countdown, so 3.5 seconds later time runs
        // again.
        game.Run("key Escape; wait 0.5; key Escape; wait 3.5");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RegainingFocusPausesAgainInsteadOfResuming()
    {
        using var game = Game.Level();
        // Regaining focus does not start the countdown, so the game is still paused four seconds
        // later. The same holds when focus is lost during a countdown and then regained.
        AssertPaused(game.Run("focus false; wait 0.5; focus true; wait 4; show"));
        AssertPaused(game.Run("tap ResumeButton; wait 0.5; focus false; wait 4; focus true; wait 0.5; show"));

        using var suspended = Game.Level();
        // A suspend during the countdown does not stop it, so time runs again after four seconds,
        // and the return from suspension then pauses the game.
        suspended.Run("pause true; wait 0.5; tap ResumeButton; wait 0.5; pause true; wait 4");
        Assert.Equal(1, Time.timeScale);
        AssertPaused(suspended.Run("pause false; wait 0.5; show"));
    }

    [Fact]
    public void SoundAndMusicSwitchesSaveAndMuteBySourceType()
    {
        // A saved music_on of 0 shows the music switch off and the sound switch on. Tapping both
        // saves the flipped values, mutes the forest sound and lets the music play.
        using var game = Game.Level("int\tmusic_on = 0");
        game.Run("tap PauseButton; wait 0.5");
        Assert.Equal("PauseSoundSwitch_on", GameObject.Find("PauseSoundSwitch").GetComponent<GUITexture>().texture.name);
        Assert.Equal("PauseMusicSwitch_off", GameObject.Find("PauseMusicSwitch").GetComponent<GUITexture>().texture.name);

        var screen = game.Run("tap PauseSoundSwitch; tap PauseMusicSwitch; show");
        Assert.Equal(0, PlayerPrefs.GetInt("sound_effects_on"));
        Assert.Equal(1, PlayerPrefs.GetInt("music_on"));
        Assert.Contains("sound ForestSound forest muted", screen);
        Assert.Matches("sound Music music_track[12]\n", screen);
    }

    [Fact]
    public void MainMenuFromPauseLoadsTheTitleMenu()
    {
        using var game = Game.Level();
        var leaving = game.Run("tap PauseButton; wait 0.5; tap PauseMainMenuButton");
        Assert.Contains("[scene] loading title_menu", leaving);
        // Leaving from pause sets time scale back to 1 and unpauses audio before the title menu
        // loads.
        Assert.Equal(1, Time.timeScale);
        var title = game.Run("wait 0.1; show");
        Assert.Contains("texture LoadingScreen", title);
        Assert.DoesNotContain("SplashScreen", title);
        Assert.False(AudioListener.pause);
    }
}
