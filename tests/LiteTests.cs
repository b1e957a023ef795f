/*
 * Checks the lite build from the level through its endings. Meeting the tree top saves the scores,
 * fades to white and loads the lite end screen, whose buttons open the store link or the buy
 * screen. The buy screen plays a test ad or, without one, waits out a timeout before offering its
 * buttons. Each test drives a Game with Run scripts of semicolon-separated commands and inspects
 * the text Run returns. Climber.Climb and Fall move the player, and PlayerPrefs shows what was
 * saved. LiteRunEnded and ReachTreeTop set up the two ways a lite run ends: on the end screen or
 * at the tree top.
 */
using UnityEngine;
using Xunit;
using static Game;

public class LiteTests
{
    /// <summary>A lite run that has ended on the end screen.</summary>
    static Game LiteRunEnded()
    {
        // Climbing 10 and then falling 20 drops the player out of play, and the two seconds give
        // the end screen time to load, since callers tap its buttons straight after.
        var game = Game.Level(lite: true);
        Climber.Climb(10);
        Climber.Fall(20);
        game.Run("wait 2");
        return game;
    }

    /// <summary>Climbs a little and meets the lite tree top.</summary>
    static void ReachTreeTop(Game game)
    {
        Climber.Climb(3);
        // Putting the tree top right on the player makes them touch at once, and the short wait
        // lets the frame that handles the touch run.
        GameObject.FindWithTag("LiteTreeTop").transform.position = Player.transform.position;
        game.Run("wait 0.02");
    }

    [Fact]
    public void LiteRunEndsAtTheTreeTopAndItsScreenLeadsToStoreOrBuyScreen()
    {
        using var game = Game.Level(lite: true);
        var top = GameObject.FindWithTag("LiteTreeTop");
        // In a lite level the tree top stands at height 600, dressed in the forest bark and leaf
        // materials.
        Assert.Equal(new Vector3(0, 600, 0), top.transform.position);
        var script = top.GetComponent<tree_top_for_lite_version_behavior>();
        Assert.Equal("bark_Forest", script.trunkObject.GetComponent<Renderer>().material.name);
        Assert.Equal("tree_top_leaves_Forest", script.leavesObject.GetComponent<Renderer>().material.name);

        ReachTreeTop(game);
        // Reaching the top saves the climbed height as the high score and marks
        // just_finished_level.
        Assert.Equal(LevelControl.GetPlayerMaxHeight(), PlayerPrefs.GetFloat("high_score"));
        Assert.Equal(1, PlayerPrefs.GetInt("just_finished_level"));
        // After 1.2 seconds the white fade is complete but the end screen has not loaded. One
        // second later it has, so the scene changes between 1.2 and 2.2 seconds after the touch.
        var fading = game.Run("wait 1.2; show");
        Assert.Contains("drawn white alpha 1.00", fading);
        Assert.DoesNotContain("lite_end_screen", fading);

        var end = game.Run("wait 1; show");
        Assert.Contains("[scene] loading lite_end_screen", end);
        Assert.Contains("texture LiteDownloadButton", end);
        Assert.Contains("[url] https://store.example/android/tree-climber", game.Run("tap LiteDownloadButton"));
        Assert.Contains("[scene] loading buy_screen", game.Run("tap LiteContinueButton"));
    }

    [Fact]
    public void TreeTopKeepsAHigherHighScore()
    {
        // A saved high score of 1000 is above the height climbed here, so the tree top still sets
        // just_finished_level but leaves the high score alone.
        using var game = Game.Level("float\thigh_score = 1000", lite: true);
        ReachTreeTop(game);
        Assert.Equal(1, PlayerPrefs.GetInt("just_finished_level"));
        Assert.Equal(1000, PlayerPrefs.GetFloat("high_score"));
    }

    [Fact]
    public void LiteEndScreenOffersOnlyContinueToTheBuyScreen()
    {
        using var game = LiteRunEnded();
        var end = game.Run("show");
        Assert.Contains("texture ContinueButton", end);
        Assert.DoesNotContain("PlayAgainButton", end);
        Assert.DoesNotContain("EndMainMenuButton", end);
        Assert.Contains("[scene] loading buy_screen", game.Run("tap ContinueButton"));

        // A full run ended the same way shows Play Again and no Continue button, so the lite flag
        // alone picks the end screen's buttons.
        using var full = Game.Level();
        Climber.Climb(10);
        Climber.Fall(20);
        var fullEnd = full.Run("wait 2; show");
        Assert.Contains("texture PlayAgainButton", fullEnd);
        Assert.DoesNotContain("ContinueButton", fullEnd);
    }

    [Fact]
    public void MainMenuInALiteRunGoesToTheBuyScreen()
    {
        using var game = Game.Level(lite: true);
        // The half second lets the pause menu come up before its Main Menu button is tapped. Even
        // this exit marks just_finished_level.
        Assert.Contains("[scene] loading buy_screen", game.Run("tap PauseButton; wait 0.5; tap PauseMainMenuButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("just_finished_level"));
    }

    [Fact]
    public void BuyScreenShowsTheTestAdThenItsButtons()
    {
        using var game = LiteRunEnded();
        // In test mode the ad shows right after the buy screen loads, and within another half
        // second the loading picture gives way to the buttons.
        var loading = game.Run("tap ContinueButton; wait 0.02; show");
        Assert.Contains("[ad] showing a test video ad", loading);
        Assert.Contains("[log] The ad was successfully shown.", loading);
        var buttons = game.Run("wait 0.5; show");
        Assert.Contains("texture BuyMainMenuButton", buttons);
        Assert.Contains("texture BuyPlayAgainButton", buttons);
        Assert.DoesNotContain("BuyLoading", buttons);

        Assert.Contains("[url] https://studio.example/tree-climber", game.Run("tap BuyDownloadButton"));
        Assert.Contains("[scene] loading main_level", game.Run("tap BuyPlayAgainButton"));
    }

    [Fact]
    public void WithoutAnAdTheButtonsComeAfterSevenSeconds()
    {
        using var game = LiteRunEnded();
        game.Run("tap ContinueButton");
        // Turning test mode off just after the buy screen loads means no ad arrives, so the screen
        // waits for its timeout. It is still loading at 6.9 seconds and shows the failure and its
        // buttons by 7.2.
        Game.Script<buy_screen_behavior>("BuyScreen").adTestMode = false;
        var waiting = game.Run("wait 6.9; show");
        Assert.Contains("texture BuyLoading", waiting);
        Assert.DoesNotContain("BuyMainMenuButton", waiting);
        Assert.DoesNotContain("[ad]", waiting);

        var failed = game.Run("wait 0.3; show");
        Assert.Contains("text BuyStatus: \"(Ad failed to load)\"", failed);
        Assert.Contains("texture BuyMainMenuButton", failed);

        // Main Menu on the buy screen loads the title menu behind its loading screen and with the
        // lite badge.
        var title = game.Run("wait 0.5; tap BuyMainMenuButton; wait 0.1; show");
        Assert.Contains("[scene] loading title_menu", title);
        Assert.Contains("texture LoadingScreen", title);
        Assert.Contains("texture LiteBadge", title);
    }
}
