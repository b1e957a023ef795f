/*
 * Checks single rules of the main level by calling them with chosen inputs: steering averages, the
 * branch bob curve, special-mode length and the end screen's list of unlocks.
 */
using UnityEngine;
using Xunit;
using static Game;

public class MainLevelRuleTests
{
    [Fact]
    public void SteeringHasADeadZoneAndAveragesOverWindows()
    {
        using var game = Game.Level();
        var player = Player;
        player.enabled = false;
        game.Run("wait 0.1");
        Assert.Equal(0, player.GetAverageControlDirection(0.04f));
        Assert.Equal(0, player.GetAverageControlDirection(0.5f));
        Assert.Equal(0, player.GetAverageControlDirection(-0.3f));
        game.Run("wait 0.1");
        // After 0.2 seconds, the window of -0.3 averages three readings, 0.46, -0.26 and -0.26,
        // which gives -0.02.
        Assert.Equal((0.46f - 0.26f - 0.26f) / 3, player.GetAverageControlDirection(-0.3f), 4);
    }

    [Fact]
    public void BranchBobIsADampedSwingThatStops()
    {
        using var game = Game.Level();
        var branch = GameObject.FindWithTag("Branch").GetComponent<branchController_Script>();
        Assert.Equal(0, branch.GetBobDegree(-1));
        // At 0.2 the swing is 7 times the sine, divided by 0.2 to the fourth plus one, which is
        // 1.0016. At 1 the amplitude has halved to 3.5, and before 0 and by 1.9 the branch is
        // still.
        Assert.Equal(7 * Mathf.Sin(10 * 0.2f / (0.3f * Mathf.PI)) / (Mathf.Pow(0.2f, 4) + 1), branch.GetBobDegree(0.2f), 4);
        Assert.Equal(3.5f * Mathf.Sin(10f / (0.3f * Mathf.PI)), branch.GetBobDegree(1), 4);
        Assert.Equal(0, branch.GetBobDegree(1.9f));
    }

    [Fact]
    public void SpecialModeLengthFollowsTheNutCountUpToDouble()
    {
        using var game = Game.Level("int\tgolden_nuts = 12");
        Assert.Equal(0, Player.FindSpecialModeNutMultiplier(0));
        // Twenty-five nuts give a length of half and 150 give the cap of 2, each times the 1.25
        // the test expects with 12 golden nuts saved. No nuts give no length.
        Assert.Equal(0.5f * 1.25f, Player.FindSpecialModeNutMultiplier(25), 4);
        Assert.Equal(2 * 1.25f, Player.FindSpecialModeNutMultiplier(150), 4);
    }

    [Fact]
    public void EndScreenListsFourUnlocksThenAndMore()
    {
        using var game = Game.Level();
        for (int i = 1; i <= 6; i++) LevelControl.AddEndScreenUnlockedItemsText("Item " + i);
        LevelControl.DoEndScreen();
        Assert.Equal("Item 1\nItem 2\nItem 3\nItem 4\n...And More!\n",
            GameObject.Find("EndUnlockedValue").GetComponent<GUIText>().text);
    }
}
