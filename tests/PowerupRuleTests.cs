/*
 * Checks rules of the level's power-up systems by driving the shared level controller directly and
 * reading its private fields through reflection: which special nut modes spawn, how the next
 * unlock height and enemy list follow the player, how the power-up button animates, and how
 * progress bars stack and expire. Each test opens its own level with seeded prefs inside a using
 * block, so the level is disposed when the test ends.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game;

public class PowerupRuleTests
{
    /// <summary>
    /// GetField returns null for a wrong name and the GetValue call then throws, so renaming a
    /// private field in the level controller breaks these tests.
    /// </summary>
    static object Private(string field) =>
        typeof(_levelControl_Script).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LevelControl);

    static string[] SpecialNutModes()
    {
        // Branches are generated up to height 1500 for the first theme; only active nuts count,
        // and the result is their distinct non-empty modes.
        LevelControl.GenerateBranches(LevelControl.levelTheme[0], 1500);
        return Engine.AllObjects().Select(g => g.GetComponent<nutBehavior_Script>()).Where(n => n != null && n.gameObject.activeSelf)
            .Select(n => n.GetSpecialMode()).Where(m => m != "").Distinct().ToArray();
    }

    [Fact]
    public void SpecialNutsComeOnlyFromUnlockedModes()
    {
        // The locked level is disposed before the second one opens, so the two samples never share
        // generated nuts.
        using (var locked = Game.Level("int\tgolden_nuts = 16"))
            Assert.Empty(SpecialNutModes());
        using var red = Game.Level("int\tgolden_nuts = 16; int\tunlockable1 = 1");
        Assert.Equal(new[] { "REDSHIELD" }, SpecialNutModes());
    }

    [Fact]
    public void NextUnlockHeightIsTheLowestLockedThresholdAndEnemiesFollowTheHeight()
    {
        using var game = Game.Level("int\tunlockable0 = 1");
        // With unlockable0 already set, the lowest locked threshold is expected at 30, and no
        // enemy type is available at the start height.
        Assert.Equal(30f, Private("nextHeightToUnlockSomething"));
        Assert.Equal(0, ((UnityScript.Lang.Array)Private("availableEnemies")).length);

        var player = GameObject.FindWithTag("Player");
        // After moving the player to 120, enemies 0 to 2 become available while unlockable2 stays
        // 0, so the enemy list follows height and not unlock flags.
        player.transform.position = new Vector3(0, 120, 11);
        game.Run("wait 0.02");
        Assert.Equal(new object[] { 0, 1, 2 }, ((UnityScript.Lang.Array)Private("availableEnemies")).Cast<object>().ToArray());
        Assert.Equal(0, PlayerPrefs.GetInt("unlockable2"));
    }

    [Fact]
    public void PowerupButtonGrowsInPulsesOnANewModeAndFadesOut()
    {
        using var game = Game.Level();
        var button = Game.Script<powerupButton_Behavior>("Powerup_Button");
        var highlight = GameObject.Find("Powerup_Highlight").GetComponent<GUITexture>();
        var scale = button.transform.localScale;
        // A new mode starts a shrinking pulse with the highlight off; a later switch to REDSHIELD
        // shows the highlight with the red texture.
        button.SetMode("BLUESHIELD");
        game.Run("wait 0.05");
        Assert.True(button.transform.localScale.x < scale.x);
        Assert.False(highlight.enabled);

        game.Run("wait 0.5");
        button.SetMode("REDSHIELD");
        Assert.Contains("texture Powerup_Highlight", game.Run("wait 0.05; show"));
        Assert.Equal("powerup_red_fire", highlight.texture.name);

        // An unknown mode clears the mode and the button is gone from the output within 0.3 s.
        button.SetMode("NONSENSE");
        var gone = game.Run("wait 0.3; show");
        Assert.DoesNotContain("Powerup_Button", gone);
        Assert.Equal("", button.GetMode());
    }

    [Fact]
    public void ProgressBarsRestackWhenOneGoesAndTellTheirOwnerAtTheEnd()
    {
        using var game = Game.Level();
        var bars = Game.Script<ProgressBarController>("ProgressBarController");
        var level = GameObject.Find("__LevelControl");
        // Only the first bar lasts 1 s and names an owner object and a method; the others last 10
        // s with neither.
        var first = bars.CreateProgressBar(Color.red, true, 1, level, "ExitCountDown", null);
        var second = bars.CreateProgressBar(Color.blue, true, 10, null, "", null);
        var third = bars.CreateProgressBar(Color.white, true, 10, null, "", null);
        // Bars stack 0.05 apart from 0.86 downward, so the third sits at 0.76; removing the second
        // lifts it to 0.81, and once the first ends it reaches 0.86.
        Assert.Equal(0.76f, third.barPosition.y, 4);
        bars.DestroyProgressBar(second);
        game.Run("wait 0.02");
        Assert.False(second.progressBarGameObject);
        Assert.Equal(0.81f, third.progressBarGameObject.transform.position.y, 4);

        // The halved time scale is expected back at 1 after the first bar ends, the visible effect
        // of reporting its end to the owner.
        Time.timeScale = 0.5f;
        game.Run("wait 2.5");
        Assert.False(first.progressBarGameObject);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.86f, third.progressBarGameObject.transform.position.y, 4);
    }
}
