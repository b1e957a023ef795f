/*
 * Checks the title menu's news popup against a news folder given to Game. It covers the unread
 * marker, opening and closing the popup, the date saved on close, the link behind the picture,
 * failure when the file or a tag is missing, and the tag parser.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NewsTests
{
    /// <summary>
    /// Uses the same format that closing the news saves under lastNewsCheck, so the two can be
    /// compared.
    /// </summary>
    static string Today => DateTime.Now.ToString("MM-dd-yyyy");

    [Fact]
    public void NewsShowsTextAndPictureAndCloseMarksItRead()
    {
        using var game = new Game(news: Game.NewsServer);
        Assert.Contains("texture NewsUnreadMarker", game.Run("wait 1; show"));
        var open = game.Run("tap NewsButton; wait 0.5; show");
        Assert.Contains("text NewsText: \"New theme coming soon:\\nclimb through the thunderstorm!\"", open);
        Assert.Contains("texture NewsPicture", open);
        // While the news is open the Play button takes no taps, and closing the news enables them
        // again.
        Assert.False(((EvButton)GameObject.Find("PlayButton").GetComponent(typeof(EvButton))).IsClickingEnabled());

        // The build is for no platform that has a link of its own, so the default one opens.
        Assert.Contains("[url] https://studio.example/tree-climber", game.Run("tap NewsPicture"));
        var closed = game.Run("tap NewsCloseButton; wait 0.5; show");
        Assert.DoesNotContain("NewsUnreadMarker", closed);
        Assert.DoesNotContain("NewsText", closed);
        Assert.Equal(Today, PlayerPrefs.GetString("lastNewsCheck"));
        Assert.True(((EvButton)GameObject.Find("PlayButton").GetComponent(typeof(EvButton))).IsClickingEnabled());
        // A swipe of 400 afterwards changes the saved theme to 1, showing the menu behind reacts
        // again once the news is closed.
        game.Run("swipe SwipeSurface 400; wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("theme"));

        // Opened again while it is still closing, the news stays open.
        game.Run("tap NewsButton; wait 0.5");
        Assert.Contains("text NewsText", game.Run("tap NewsCloseButton; tap NewsButton; wait 0.5; show"));
    }

    /// <summary>
    /// The marker shows only when the last check is older than the news. The third case has an
    /// earlier year but text that sorts after the second case, so the check must compare dates, not
    /// strings.
    /// </summary>
    [Theory]
    [InlineData("11-30-2026", true)]
    [InlineData("12-01-2026", false)]
    [InlineData("12-31-2025", true)]
    public void UnreadMarkerShowsOnlyForNewsNewerThanTheLastCheck(string lastCheck, bool unread)
    {
        using var game = new Game(prefs: $"string\tlastNewsCheck = {lastCheck}", news: Game.NewsServer);
        Assert.Equal(unread, game.Run("wait 1; show").Contains("texture NewsUnreadMarker"));
    }

    [Fact]
    public void MissingNewsOrTagFailsAndCloseSavesNothing()
    {
        // An empty temporary folder has no news file, so opening fails and closing leaves
        // lastNewsCheck unsaved.
        var folder = Directory.CreateTempSubdirectory().FullName;
        using var game = new Game(news: folder);
        Assert.Contains("Could not load news at this time.", game.Run("wait 1; tap NewsButton; wait 0.5; show"));
        game.Run("tap NewsCloseButton; wait 0.5");
        Assert.False(PlayerPrefs.HasKey("lastNewsCheck"));

        var file = Path.Combine(folder, "media", "mobile_news", "news_for_tree.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // The copy has every ioslink renamed to link, so its ioslink tag is gone, and that alone
        // makes loading fail and hides the unread marker.
        File.WriteAllText(file, File.ReadAllText(Path.Combine(Game.NewsServer, "media", "mobile_news", "news_for_tree.txt")).Replace("ioslink", "link"));
        using var untagged = new Game(news: folder);
        var screen = untagged.Run("wait 1; tap NewsButton; wait 0.5; show");
        Assert.Contains("Could not load news at this time.", screen);
        Assert.DoesNotContain("NewsUnreadMarker", screen);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void TagTextIsTakenBetweenTheFirstOpenAndCloseTags()
    {
        using var game = new Game();
        game.Run("wait 0.1");
        var news = (NewsBehavior)GameObject.Find("NewsPopup").GetComponent(typeof(NewsBehavior));
        // Returns the text between the first text tag and the next closing tag, line breaks kept
        // and anything before ignored. Without either tag the result is the error string.
        Assert.Equal("a\nb", news.GetTextBetweenTag("<x><text>a\nb</text>", "text"));
        Assert.Equal("*** ERROR ***", news.GetTextBetweenTag("<text>a", "text"));
        Assert.Equal("*** ERROR ***", news.GetTextBetweenTag("a</text>", "text"));
    }
}
