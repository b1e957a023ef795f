/*
 * Checks the golden nut reward tiers and their texts, and how the title menu's swipe surface maps
 * indices and pixels to positions. Handler stores golden_nuts before adding a new
 * GoldenNutsHandler, so each handler is built against its own count.
 */
using UnityEngine;
using Xunit;

public class TitleMenuRuleTests
{
    static GoldenNutsHandler Handler(int goldenNuts)
    {
        PlayerPrefs.SetInt("golden_nuts", goldenNuts);
        return new GameObject("handler").AddComponent<GoldenNutsHandler>();
    }

    [Fact]
    public void GoldenNutTiersOverwriteEachOther()
    {
        using var game = new Game();
        // At 3 nothing is raised; at 16 two characters, nuts doubled, power-ups 1.25 times longer
        // and likelihood 3; at 24 nuts tripled and power-ups 1.5, replacing the lower values
        // rather than adding to them.
        var three = Handler(3);
        Assert.Equal((1, 1, 1f, 1), (three.GetNumberOfCharactersUnlocked(), three.GetNutsMultiplier(), three.GetPowerUpsMultiplier(), three.GetPowerUpsLikelihoodMultiplier()));
        var sixteen = Handler(16);
        Assert.Equal((2, 2, 1.25f, 3), (sixteen.GetNumberOfCharactersUnlocked(), sixteen.GetNutsMultiplier(), sixteen.GetPowerUpsMultiplier(), sixteen.GetPowerUpsLikelihoodMultiplier()));
        var all = Handler(24);
        Assert.Equal((3, 1.5f), (all.GetNutsMultiplier(), all.GetPowerUpsMultiplier()));
        // AddGoldenNut writes the raised count back to prefs, 24 becoming 25.
        all.AddGoldenNut();
        Assert.Equal(25, PlayerPrefs.GetInt("golden_nuts"));
    }

    [Fact]
    public void GoldenNutTextsNameTheTierReachedAndTheNextOne()
    {
        using var game = new Game();
        // With false only the tier just reached is named: 8 reaches double nuts, 9 reaches none
        // and just reports the collection.
        Assert.Equal("All Nuts\nWorth Double!", Handler(8).CreateString(false));
        Assert.Equal("Golden Nut\nCollected!", Handler(9).CreateString(false));
        // With true every reached tier is listed with only the highest nut multiplier, ending with
        // the nuts needed for the next one: 20 needs 4, 7 needs 1 in the singular, and 24 lists no
        // next tier.
        var list = Handler(20).CreateString(true);
        Assert.Contains("All nuts worth triple!", list);
        Assert.DoesNotContain("worth double", list);
        Assert.Contains("Power-ups last 25% longer!", list);
        Assert.EndsWith("with 4 more Golden Nuts", list);
        Assert.EndsWith("with 1 more Golden Nut", Handler(7).CreateString(true));
        Assert.DoesNotContain("Next extra", Handler(24).CreateString(true));
    }

    [Fact]
    public void SwipePositionsExtrapolatePastBothEnds()
    {
        using var game = new Game();
        game.Run("wait 1");
        var swipe = (SwipeSurface)GameObject.Find("SwipeSurface").GetComponent(typeof(SwipeSurface));
        // Positions are 3 apart per index and extrapolate past both ends: 2 gives 6, 5 gives 15,
        // -1 gives -3.
        Assert.Equal(new Vector3(6, 0, 0), swipe.GetPositionByIndex(2));
        Assert.Equal(new Vector3(15, 0, 0), swipe.GetPositionByIndex(5));
        Assert.Equal(new Vector3(-3, 0, 0), swipe.GetPositionByIndex(-1));
        var strip = GameObject.Find("ThemeTitles").transform;
        // Shifting a full screen width left moves the theme strip to -1.2.
        swipe.SetTransformPositionByPixels(-Screen.width);
        Assert.Equal(-1.2f, strip.localPosition.x, 3);
    }
}
