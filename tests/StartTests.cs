/*
 * Checks that a fresh game loads the start scene first and then reaches the title menu.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneLeadsToTheTitleMenu()
    {
        using var game = new Game();
        game.Run("wait 0.1");
        Assert.StartsWith("[scene] loading start", game.All);
        Assert.Contains("title_menu", game.All);
    }
}
