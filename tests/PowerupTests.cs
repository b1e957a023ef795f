/*
 * Plays through power-up and enemy scenarios in a running level by placing the level's real
 * prefabs at the player and advancing the game with scripted commands. Meet and MeetEnemy put a
 * nut, bonus item or enemy where the player will touch it, and Collect uses Meet to pick up a nut
 * carrying a chosen special mode. Tests then check the text Run returns, the player's special
 * mode, time scale, nut counts and the prefs the game writes. Several tests chain stages in one
 * level, so each stage starts from the state the previous one left.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class PowerupTests
{
    /// <summary>
    /// An expression-bodied property, so the button is looked up again on every access instead of
    /// being held from an earlier level.
    /// </summary>
    static powerupButton_Behavior Button => Game.Script<powerupButton_Behavior>("Powerup_Button");

    /// <summary>Puts a piece from the level's own prefabs in the player's way.</summary>
    static GameObject Meet(GameObject prefab, float above = 0)
    {
        // A positive above places the piece higher up the player's path, so it is reached only
        // once the player climbs to it.
        var p = Player.transform.position;
        return (GameObject)Object.Instantiate(prefab, p + new Vector3(0, above, 0), Quaternion.identity);
    }

    static GameObject MeetEnemy(string name, float above = 0)
    {
        // The prefab is the enemyObject of the obstacle whose name matches exactly; First throws
        // if none does.
        float angle = Player.GetPlayerAngle();
        var p = Player.transform.position;
        // x and z are scaled by 6/11, pulling the enemy toward the vertical axis through the
        // origin, e.g. a player at x 11 puts the enemy at x 6; the angle is set on the transform
        // and again through SetYRotation.
        var enemy = (GameObject)Object.Instantiate(LevelControl.obstacle.First(o => o.name == name).enemyObject,
            new Vector3(p.x * 6 / 11, p.y + above, p.z * 6 / 11), Quaternion.Euler(0, angle, 0));
        enemy.GetComponent<branchController_Script>().SetYRotation(angle);
        return enemy;
    }

    internal static string Collect(Game game, string mode)
    {
        // The mode is set after spawning and before the 0.1 s run, so the pickup that follows
        // already sees it.
        var nut = Meet(LevelControl.nut);
        nut.GetComponent<nutBehavior_Script>().SetSpecialMode(mode);
        return game.Run("wait 0.1; show");
    }

    [Fact]
    public void FirstSpecialNutExplainsThePowerupThenTheButtonStartsTheFlight()
    {
        // right_handed 0 is what selects the left-handed info texture checked below.
        using var game = Game.Level("int\tright_handed = 0");
        LevelControl.AddNuts(50);
        var popup = Collect(game, "BLUESHIELD");
        Assert.Contains("texture PowerupInfo(Clone)", popup);
        // The first special nut pauses time and stores CollectedPowerupBefore; the other tests
        // preset that key to skip this popup.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("powerup_info_left_handed", GameObject.Find("PowerupInfo(Clone)").GetComponent<GUITexture>().texture.name);
        Assert.Equal(1, PlayerPrefs.GetInt("CollectedPowerupBefore"));

        // The countdown runs while time scale is still 0; after 3 more seconds time resumes and
        // the button shows with the blue texture and no button sound.
        var countdown = game.Run("tap PowerupInfo(Clone); wait 0.5; show");
        Assert.Contains("texture CountdownNumber", countdown);
        Assert.DoesNotContain("PowerupInfo", countdown);
        Assert.Equal(0, Time.timeScale);
        var ready = game.Run("wait 3; show");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("texture Powerup_Button", ready);
        Assert.DoesNotContain("PowerupButtonSound", ready);
        Assert.Equal("powerup_blue_fire", GameObject.Find("Powerup_Button").GetComponent<GUITexture>().texture.name);

        // The starting height and a nest 8 above let the test see the flight climb more than 15
        // and destroy the nest on the way, counting one kill.
        float y = Player.transform.position.y;
        var enemy = MeetEnemy("BeesNest", 8);
        var flight = game.Run("tap Powerup_Button; wait 0.5; show");
        Assert.Equal("BLUESHIELD", Player.GetSpecialMode());
        Assert.Contains("text PowerupLength: \"3 sec\\nPower-up!\"", flight);
        Assert.Contains("texture ProgressBarFiller", flight);
        Assert.Contains("sound PlayerSound fireball", flight);
        Assert.True(Player.transform.position.y > y + 15);
        Assert.False(enemy);
        Assert.Equal(1, PlayerPrefs.GetInt("enemies_killed"));

        // After the 3-second power-up, the mode, its progress bar and the button are all gone.
        var after = game.Run("wait 3; show");
        Assert.Equal("", Player.GetSpecialMode());
        Assert.DoesNotContain("ProgressBar", after);
        Assert.DoesNotContain("texture Powerup_Button", after);
    }

    [Fact]
    public void RedFlightPullsNutsInvincibilityPlaysItsLoopAndLightningClearsEnemies()
    {
        // With the popup already seen, collecting plays the button sound at once.
        using var game = Game.Level("int\tCollectedPowerupBefore = 1; int\tright_handed = 1");
        LevelControl.AddNuts(50);
        Assert.Contains("sound PowerupButtonSound powerup_button", Collect(game, "REDSHIELD"));
        // A nut 6 up and 3 to the side is off the player's path; its removal right after the red
        // flight starts is credited to the magnet collider.
        var nut = Meet(LevelControl.nut, 6);
        nut.transform.position += new Vector3(3, 0, 0);
        game.Run("tap Powerup_Button; wait 0.1");
        Assert.Equal("REDSHIELD", Player.GetSpecialMode());
        Assert.True(GameObject.Find("MagnetCollider(Clone)"));
        Assert.False(nut);

        // Collected while the used button still fades out, the next power-up stays on it.
        Collect(game, "INVINCIBLE");
        game.Run("wait 0.2");
        // Space triggers the held power-up like a tap; the invincible loop replaces the music and
        // the label shows a duration in the thirties.
        var invincible = game.Run("key Space; wait 0.5; show");
        Assert.Equal("INVINCIBLE", Player.GetSpecialMode());
        Assert.Contains("sound InvincibleMusic invincible_loop", invincible);
        Assert.DoesNotContain("sound Music", invincible);
        Assert.Matches("text PowerupLength: \"3[0-9] sec\\\\nPower-up!\"", invincible);
        // A nest at the player's own height is destroyed by contact during invincibility.
        var enemy = MeetEnemy("BeesNest");
        game.Run("wait 0.1");
        Assert.False(enemy);

        // These enemies sit 20 and 30 above, out of contact, yet lightning removes both, taking
        // kills from the earlier nest's 1 to 3.
        var enemies = new[] { MeetEnemy("Snake", 20), MeetEnemy("Grasshopper", 30) };
        Collect(game, "LIGHTNING");
        var lightning = game.Run("key Space; show");
        Assert.Contains("texture LightningBolt", lightning);
        // Starting lightning stops the invincible loop and brings the music back.
        Assert.Contains("sound Music", lightning);
        Assert.DoesNotContain("InvincibleMusic", lightning);
        game.Run("wait 0.1");
        Assert.All(enemies, e => Assert.False(e));
        Assert.Equal(3, PlayerPrefs.GetInt("enemies_killed"));
    }

    [Fact]
    public void BonusItemsDoubleNutsPullNutsAndShieldOneHit()
    {
        // The first bonus item makes one nut count 2 and shows a single progress bar.
        using var game = Game.Level("int\tCollectedPowerupBefore = 1");
        Meet(LevelControl.bonusItems[0]);
        game.Run("wait 0.1");
        Meet(LevelControl.nut);
        var doubled = game.Run("wait 0.1; show");
        Assert.Equal(2, LevelControl.GetNumNuts());
        Assert.Single(doubled.Split('\n'), l => l.Contains("ProgressBarFiller"));
        // A second doubler taken 10 s in still shows one bar, which is present 15 s later and gone
        // by 21 s; after that a nut counts 1, making 3.
        game.Run("wait 10");
        Meet(LevelControl.bonusItems[0]);
        Assert.Single(game.Run("wait 15; show").Split('\n'), l => l.Contains("ProgressBarFiller"));
        Assert.DoesNotContain("ProgressBarFiller", game.Run("wait 6; show"));
        Meet(LevelControl.nut);
        game.Run("wait 0.1");
        Assert.Equal(3, LevelControl.GetNumNuts());

        // The second bonus item turns on magnetic mode; a nut 5 up and 4 off in z is pulled in
        // within 0.5 s, and the mode is off after 21 s.
        Meet(LevelControl.bonusItems[1]);
        game.Run("wait 0.1");
        Assert.True(Player.GetIsInMagneticMode());
        var nut = Meet(LevelControl.nut, 5);
        nut.transform.position += new Vector3(0, 0, 4);
        game.Run("wait 0.5");
        Assert.False(nut);
        game.Run("wait 21");
        Assert.False(Player.GetIsInMagneticMode());

        // The third bonus item's shield takes one nest hit and disappears, and the count stays at
        // 4, so the shielded hit costs no nuts.
        Meet(LevelControl.bonusItems[2]);
        game.Run("wait 0.1");
        Assert.True(GameObject.Find("Shield"));
        MeetEnemy("BeesNest");
        game.Run("wait 0.1");
        Assert.False(GameObject.Find("Shield"));
        Assert.Equal(4, LevelControl.GetNumNuts());
    }

    [Fact]
    public void EnemiesMoveAndTheirHitsCostNutsThenTheRun()
    {
        using var game = Game.Level("int\tCollectedPowerupBefore = 1");
        // All six enemies start 50 above the player, out of contact, so their own behaviour can be
        // watched.
        var snake = MeetEnemy("Snake", 50);
        var bird = MeetEnemy("FlyingBird", 50);
        var black = MeetEnemy("BlackBird", 50);
        var hopper = MeetEnemy("Grasshopper", 50);
        var nest = MeetEnemy("BirdInNest", 50);
        var bees = MeetEnemy("BeesNest", 50);
        // Positions of the three moving enemies and the bees' inner rotation are saved so movement
        // can be compared after 1 s.
        var before = new[] { snake, bird, black }.Select(e => e.transform.position).ToArray();
        var beeTurn = bees.transform.GetChild(0).GetChild(0).localRotation;
        game.Run("wait 1");
        Assert.All(new[] { snake, bird, black }.Zip(before), pair => Assert.NotEqual(pair.Second, pair.First.transform.position));
        Assert.Equal("slither", snake.GetComponentsInChildren(typeof(Animator))[0].GetComponent<Animator>().state);
        Assert.Equal("idle", ((Animation)hopper.GetComponentsInChildren(typeof(Animation))[0]).playing);
        Assert.NotEqual(beeTurn, bees.transform.GetChild(0).GetChild(0).localRotation);
        game.Run("wait 6");
        Assert.Contains("squawk", nest.GetComponentsInChildren(typeof(Animator))[0].GetComponent<Animator>().triggers);
        Assert.Contains("jump", ((Animation)hopper.GetComponentsInChildren(typeof(Animation))[0]).playing);

        // With 20 nuts an unshielded hit empties the count and scatters 15 lost nuts, not one per
        // nut.
        LevelControl.AddNuts(20);
        MeetEnemy("BeesNest");
        game.Run("wait 0.1");
        Assert.Equal(0, LevelControl.GetNumNuts());
        Assert.Equal(15, Engine.ActiveObjects().Count(g => g.name == "LostNut(Clone)"));
        var blink = Player.GetComponentsInChildren(typeof(_playerVisibility_Script))[0].GetComponent<Renderer>();
        bool hidden = false;
        // Blinking is checked over 30 single frames, passing if the renderer is off in any of
        // them; the lost nuts are gone 2.5 s later.
        for (int i = 0; i < 30; i++) { Engine.Frame(); hidden |= !blink.enabled; }
        Assert.True(hidden);
        game.Run("wait 2.5");
        Assert.DoesNotContain(Engine.ActiveObjects(), g => g.name == "LostNut(Clone)");

        // With no nuts left a hit kills the player, and a fall of 20 then brings up the game over
        // text.
        MeetEnemy("BeesNest");
        Assert.Contains("die", game.Run("wait 0.1; show"));
        Climber.Fall(20);
        Assert.Contains("texture GameOverText", game.Run("show"));
    }

    [Fact]
    public void ReachingThresholdsUnlocksAnnouncesAndListsItems()
    {
        using var game = Game.Level("int\tCollectedPowerupBefore = 1");
        // 100 nuts unlock item 5 and 5 kills unlock item 4; Listen runs after each step so
        // Announced gathers the unlock messages.
        LevelControl.AddNuts(100);
        game.Listen();
        Assert.Equal(1, PlayerPrefs.GetInt("unlockable5"));
        LevelControl.AddToKilledEnemies(5);
        Assert.Equal(1, PlayerPrefs.GetInt("unlockable4"));

        Collect(game, "BLUESHIELD");
        game.Run("key Space");
        // 420 single frames of blue flight lift the maximum height past 150, unlocking item 0 and
        // announcing all three unlocks.
        for (int i = 0; i < 7 * 60; i++) { Engine.Frame(); game.Listen(); }
        Assert.True(LevelControl.GetPlayerMaxHeight() > 150);
        Assert.Equal(1, PlayerPrefs.GetInt("unlockable0"));
        Assert.Contains("You've Unlocked\nThe Trampoline!", game.Announced);
        Assert.Contains("You've Unlocked\nThe Spring!", game.Announced);
        Assert.Contains("You've Unlocked\nLightning Nut!", game.Announced);

        // The end screen lists the items unlocked during this run, in the order shown.
        Climber.Fall(30);
        var end = game.Run("wait 2; show");
        Assert.Contains("text EndUnlockedValue: \"The Spring\\nLightning Nut\\nThe Trampoline\\n\"", end);
    }
}
