/*
 * Plays the main level through the Game harness and checks what the player sees and what is saved.
 * It covers the loading screen and fade-in; saved theme, character and sound settings; turning and
 * climbing; removal of passed pieces; bounces and platforms; nuts and golden nuts; the end of a
 * run; and the high-score ring. Tests either start from the title menu with new Game and tap Play,
 * or open the level at once with Game.Level and a prefs string. That string holds typed key =
 * value entries separated by semicolons. Time moves on through Run wait commands or single
 * Engine.Frame calls, and the screen is read from the text that show returns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class MainLevelTests
{
    [Fact]
    public void LevelStartsBehindTheLoadingScreenThenFadesInWithMusic()
    {
        using var game = new Game(prefs: "string\tversion = 1.5.0; int\tplayed_before = 1; int\tsound_effects_on = 1; int\tmusic_on = 1");
        var loading = game.Run("wait 1; tap PlayButton; wait 0.1; show");
        Assert.Contains("[scene] loading main_level", loading);
        Assert.Contains("texture LoadingScreen", loading);
        // While the level loads, the volume is zero and some object is parked at x 9999, out of
        // view. Half a second later both are undone.
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains(Engine.ActiveObjects(), g => g.transform.position.x == 9999);

        var started = game.Run("wait 0.4; show");
        Assert.DoesNotContain("LoadingScreen", started);
        Assert.Equal(1, AudioListener.volume);
        Assert.DoesNotContain(Engine.ActiveObjects(), g => g.transform.position.x == 9999);
        Assert.Contains("drawn white alpha", started);
        // Either of the two music tracks may play, and the pattern accepts both.
        Assert.Matches("sound Music music_track[12]\n", started);
        Assert.Contains("sound ForestSound forest\n", started);
        Assert.Contains("object Player(Clone) [Player]", started);
        Assert.Contains("[Branch]", started);
        Assert.Contains("[Trunk]", started);
        Assert.True(Player.IsPlayerJumping());
    }

    [Fact]
    public void SavedThemeCharacterAndSettingsAreUsed()
    {
        using var game = Game.Level("int\ttheme = 3; int\tcharacter = 1; int\tmusic_on = 0");
        var screen = game.Run("show");
        Assert.Contains("sky Skybox_Thunderstorm", screen);
        Assert.Contains("sound ForestSound stormy_forest\n", screen);
        Assert.Contains("particles RainParticles", screen);
        Assert.Matches("sound Music music_track[12] muted", screen);
        // The saved character index 1 appears as Character2, added as the player's last child.
        Assert.Equal("Character2(Clone)", Player.transform.GetChild(Player.transform.childCount - 1).name);
    }

    [Fact]
    public void TiltingTurnsAndBranchesCarryThePlayerUp()
    {
        using var game = Game.Level();
        game.Run("tilt -0.3; wait 0.5; tilt 0");
        Assert.InRange(Player.GetPlayerAngle(), 20, 180);
        // The trunk piece at y -40 is kept so the test can see it destroyed after the climb; a
        // destroyed Unity object tests as false.
        var firstTrunk = Engine.ActiveObjects().First(g => g.tag == "Trunk" && g.transform.position.y == -40);

        Climber.Climb(40);
        float height = LevelControl.GetPlayerMaxHeight();
        Assert.True(height > 80, $"climbed only to {height}");
        Assert.Contains($"<color=#62aaffff>{Mathf.RoundToInt(height)}</color>", game.Run("show"));
        Assert.False(firstTrunk);
        // Pieces are kept only in a band around the best height: branches more than 45 below it
        // are gone, others already stand over 40 above it, and the camera stays within 12 below
        // it.
        Assert.DoesNotContain(Engine.ActiveObjects(), g => g.tag == "Branch" && g.transform.position.y < height - 45);
        Assert.Contains(Engine.ActiveObjects(), g => g.tag == "Branch" && g.transform.position.y > height + 40);
        Assert.InRange(Camera.main.transform.position.y, height - 12, height);
    }

    [Fact]
    public void PassedPiecesAreRemovedEvenWhenMetDuringThePowerupInfo()
    {
        // With unlockable1 saved, BLUESHIELD can be collected. Its info panel is on screen while a
        // branch and a detail piece are placed at the removal trigger, and both must be gone once
        // the panel is tapped away and 3.5 seconds pass.
        using var game = Game.Level("int\tunlockable1 = 1");
        Climber.Climb(15);
        Assert.Contains("texture PowerupInfo(Clone)", PowerupTests.Collect(game, "BLUESHIELD"));
        var removal = GameObject.Find("BranchRemovalTrigger").transform.position;
        var met = new[] { LevelControl.branch[0], LevelControl.levelTheme[0].levelDetailObject[0] }
            .Select(prefab => (GameObject)Object.Instantiate(prefab, removal, Quaternion.identity)).ToArray();
        game.Run("wait 0.5; tap PowerupInfo(Clone); wait 3.5");
        Assert.All(met, piece => Assert.False(piece));

        // Climbs in steps of 10, at most 20 times, until the best height passes 300, so the check
        // below covers many removed sections.
        for (int i = 0; i < 20 && LevelControl.GetPlayerMaxHeight() <= 300; i++) Climber.Climb(10);
        Assert.True(LevelControl.GetPlayerMaxHeight() > 300);
        // Nothing removable may lie more than one tree section below the camera.
        float lowest = Camera.main.transform.position.y - LevelControl.GetTreeSectionHeight();
        string[] removable = { "Branch", "Platform", "Enemy", "LevelDetailObject", "Nut", "Trampoline" };
        Assert.DoesNotContain(Engine.ActiveObjects(), g => removable.Contains(g.tag) && g.transform.position.y < lowest);
    }

    /// <summary>
    /// Runs up to 180 frames and returns the first vertical speed that rises more than 1 above the
    /// previous frame's, which marks the start of a bounce. It returns 0 if no bounce comes.
    /// </summary>
    static float NextBounce()
    {
        float before = Player.GetYVelocity(), best = 0;
        for (int i = 0; i < 180 && best == 0; i++)
        {
            Engine.Frame();
            if (Player.GetYVelocity() > before + 1) best = Player.GetYVelocity();
            before = Player.GetYVelocity();
        }
        return best;
    }

    [Fact]
    public void TrampolinesAndSpringsBounceHigher()
    {
        using var game = Game.Level();
        // The expected speeds take one frame of gravity off each launch speed: 45 a second over a
        // sixtieth of a second is 0.75. So 30 gives 29.25, a trampoline's 37.5 gives 36.75 and a
        // spring's 45 gives 44.25.
        float gravityInAFrame = 45f / 60;
        Assert.Equal(30 - gravityInAFrame, NextBounce(), 3);
        var branches = Engine.ActiveObjects().Where(g => g.tag == "Branch").Select(g => g.GetComponent<branchController_Script>()).ToList();
        branches.ForEach(b => b.SetItem("Trampoline"));
        Assert.Equal(37.5f - gravityInAFrame, NextBounce(), 3);
        branches.ForEach(b => b.SetItem("Spring"));
        Assert.Equal(45 - gravityInAFrame, NextBounce(), 3);
    }

    [Fact]
    public void BreakingPlatformsFallApartAndMovingOnesMove()
    {
        using var game = Game.Level();
        while (Player.GetYVelocity() < 0 || Player.transform.position.y < 5) Engine.Frame();
        var breaking = (GameObject)Object.Instantiate(LevelControl.breakingPlatforms[0], new Vector3(0, 4, 6), Quaternion.identity);
        var moving = (GameObject)Object.Instantiate(LevelControl.movingPlatforms[0], new Vector3(0, 300, 6), Quaternion.identity);
        // The moving platform's height after a tenth of a second is the baseline it must later
        // leave.
        game.Run("wait 0.1");
        float movingY = moving.transform.position.y;

        // Two seconds on, the breaking platform has come apart: its collider is off and a plank
        // falls freely below its height of 4.
        game.Run("wait 2");
        Assert.False(breaking.GetComponent<BoxCollider>().enabled);
        var plank = breaking.GetComponentsInChildren(typeof(Rigidbody))[0];
        Assert.False(((Rigidbody)plank).isKinematic);
        Assert.True(plank.transform.position.y < 4);
        Assert.True(Player.GetLastHitPosition().y < 3.99f);
        Assert.NotEqual(movingY, moving.transform.position.y);

        // By 4.5 seconds after it was placed, the broken platform has been destroyed.
        game.Run("wait 2.5");
        Assert.False(breaking);
    }

    [Fact]
    public void NutsCountWithTheGoldenMultiplierAndAnnounceThePowerup()
    {
        using var game = Game.Level("int\tgolden_nuts = 8");
        var powerupTexts = new HashSet<string>();
        // The callback runs during the climb and gathers each text the power-up length label shows
        // while enabled, so a briefly shown announcement is not missed.
        Climber.Climb(40, () =>
        {
            var text = GameObject.Find("PowerupLength").GetComponent<GUIText>();
            if (text.enabled) powerupTexts.Add(text.text);
        });
        int nuts = LevelControl.GetNumNuts();
        // With 8 golden nuts saved, the nut count is expected to be even.
        Assert.True(nuts > 0 && nuts % 2 == 0, $"{nuts} nuts");
        Assert.Contains(powerupTexts, t => t.EndsWith("%\nPower-up"));
        Assert.Contains($"<color=#62aaffff>{nuts}</color>", game.Run("show"));
    }

    [Fact]
    public void GoldenNutIsSavedAnnouncedAndReplacedHigher()
    {
        using var game = Game.Level();
        var golden = GameObject.FindWithTag("Golden_Nut");
        golden.transform.position = Player.transform.position;
        float height = golden.transform.position.y;
        // Calling Listen after each of 30 frames records what was announced, so the collection
        // message is caught while it shows.
        for (int i = 0; i < 30; i++) { Engine.Frame(); game.Listen(); }
        Assert.Equal(1, PlayerPrefs.GetInt("golden_nuts"));
        Assert.Contains("Golden Nut\nCollected!", game.Announced);
        Assert.False(golden);
        // The replacement golden nut appears more than 240 above where the first was taken.
        Assert.True(GameObject.FindWithTag("Golden_Nut").transform.position.y > height + 240);
    }

    [Fact]
    public void FallingOffScreenEndsTheRunWithItsScores()
    {
        // A saved high score of 20 is below the height the climb reaches, so the run ends with a
        // new record and its badge.
        using var game = Game.Level("float\thigh_score = 20");
        var golden = GameObject.FindWithTag("Golden_Nut");
        golden.transform.position = Player.transform.position;
        Climber.Climb(15);
        Climber.Fall(20);
        Assert.Null(Player);
        float height = LevelControl.GetPlayerMaxHeight();
        int nuts = LevelControl.GetNumNuts();

        var end = game.Run("wait 0.1; show");
        Assert.Contains("texture GameOverText", end);
        Assert.Contains("sound Music end_theme", end);
        Assert.Contains("texture HighScoreBadge", end);
        Assert.Contains("particles Firework(Clone)", game.Run("wait 0.5; show"));
        Assert.Equal(height, PlayerPrefs.GetFloat("high_score"));
        // About 2.6 seconds after the fall, the end screen's counters show the final height, the
        // nuts and the golden nut as an unlock.
        var counted = game.Run("wait 2; show");
        Assert.Contains($"text EndHeightValue: \"{Mathf.RoundToInt(height)}\"", counted);
        Assert.Contains($"text EndNutsValue: \"{nuts}\"", counted);
        Assert.Contains("text EndUnlockedValue: \"1 Golden Nut\\n\"", counted);
        Assert.DoesNotContain("PauseButton", counted);

        // Play Again reloads the level. After a second fall, Main Menu loads the title menu behind
        // its loading screen without the splash screen.
        Assert.Contains("[scene] loading main_level", game.Run("tap PlayAgainButton"));
        game.Run("wait 0.5");
        Climber.Fall(20);
        var title = game.Run("wait 1; tap EndMainMenuButton; wait 0.1; show");
        Assert.Contains("[scene] loading title_menu", title);
        Assert.Contains("texture LoadingScreen", title);
        Assert.DoesNotContain("SplashScreen", title);
    }

    [Fact]
    public void TheGameOverTriggerCatchesAPlayerOutOfSight()
    {
        using var game = Game.Level();
        Climber.Climb(5);
        // With every renderer hidden the player can never be seen, yet the run must still end when
        // it falls.
        foreach (var renderer in Player.GetComponentsInChildren(typeof(Renderer))) ((Renderer)renderer).enabled = false;
        Climber.Fall(20);
        Assert.Null(Player);
        Assert.Contains("texture GameOverText", game.Run("show"));
    }

    [Fact]
    public void HighScoreRingAnnouncesTheNewRecordOnce()
    {
        // A saved high score of 45 places a ring at height 45, while one of 40 places none.
        // Climbing past the ring brings the fireworks ring and a single announcement, even though
        // Listen runs on every frame.
        using var game = Game.Level("float\thigh_score = 45");
        Assert.Contains(Engine.ActiveObjects(), g => g.name == "HighScoreRing(Clone)" && g.transform.position.y == 45);
        bool fireworks = false;
        Climber.Climb(40, () =>
        {
            game.Listen();
            fireworks |= Engine.ActiveObjects().Any(g => g.name == "FireworksRing(Clone)");
        });
        Assert.True(LevelControl.GetPlayerMaxHeight() > 60);
        Assert.Single(game.Announced, a => a == "New High Score!!!");
        Assert.True(fireworks);

        using var low = Game.Level("float\thigh_score = 40");
        Assert.DoesNotContain(Engine.ActiveObjects(), g => g.name == "HighScoreRing(Clone)");
    }
}
