/*
 * Checks ad pacing, the rate prompt's timing and upgrade saving by reading what the code prints or
 * saves.
 */
using UnityEngine;
using System.Linq;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : PlayTest {
    [Fact]
    public void InterstitialsWaitForTheFirstTimeThenForNextTimeAfterEachAd() {
        var ads = new Ads(0, 100);
        // With 0 and 100 the first call shows an ad and the next one waits; starting at 60, the
        // first call already waits.
        Assert.Contains("[ads] interstitial shown\n[analytics] Intersitial Showed: 1", Printing(ads.ShowIntersitial));
        Assert.Equal("Sure devam.\n", Printing(ads.ShowIntersitial));
        Assert.Equal("Sure devam.\n", Printing(new Ads(60, 100).ShowIntersitial));
        var everyTime = new Ads(0, 0);
        everyTime.ShowIntersitial();
        // With 0 and 0 the second call shows too, so the count reaches 2.
        Assert.Contains("Intersitial Showed: 2", Printing(everyTime.ShowIntersitial));
    }

    [Fact]
    public void TheRatePromptShowsOnceOnTheEighthCount() {
        game = ScenePlayer.Game();
        menuManager menu = game.Get<menuManager>("menuManager");
        var prompted = Enumerable.Range(0, 10).Select(_ => Printing(() => menu.RateUsFunction("app")).Contains("[dialog]")).ToList();
        // Index 7 is the eighth of ten calls, and only that call prompts.
        Assert.Equal(7, prompted.IndexOf(true));
        Assert.Single(prompted, shown => shown);
    }

    [Fact]
    public void UpgradesGoOnFromTheSavedLevelAndPrice() {
        game = ScenePlayer.Game();
        PlayerPrefs.SetInt("fireSpeedLevel", 3);
        PlayerPrefs.SetInt("fireSpeedPrice", 22);
        PlayerPrefs.SetInt("coin", 100);
        // The restart loads the values saved above.
        game = ScenePlayer.Game();
        Play("wait 0.05", "tap upgradeBtnMenu", "tap shotSpeedButton", "wait 0.05");
        // Paying 22 leaves 78 of 100 coins, level 3 becomes 4 and the price becomes 33.
        Assert.Equal(new[] { 4, 33, 78 }, new[] { "fireSpeedLevel", "fireSpeedPrice", "coin" }.Select(Saved));
    }
}
