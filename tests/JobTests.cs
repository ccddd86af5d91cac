/*
 * Tests that drive the game from its start scene through ScenePlayer, passing text commands such
 * as tap, wait, touch, drag, release, dialog, key, call, show and offline to Play, whose returned
 * text is the output those commands printed. Each case checks the open objects, the static fields
 * of Manager and Values, and the ints that Saved reads for a key. Most tests build the game with
 * ScenePlayer.Game(), and some build it again partway through to run a second case. PlayerPrefs
 * stays in memory unless Load names a file, so only the first test uses Save and Load to carry
 * progress into a new game. The theory runs tween scripts through ScenePlayer.Testing and matches
 * the start of printed lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, through the scripts as the start joins them.</summary>
public class JobTests : PlayTest {
    /// <summary>
    /// The start of the line that the stub OpenURL prints for the store page; the rating test takes
    /// the first line printed by a tap and compares it with this.
    /// </summary>
    const string StorePage = "OpenURL: https://play.google.com/store/apps/details?id=";

    [Fact]
    public void FirstLaunchSeedsProgressOnceAndALaterLaunchKeepsIt() {
        // A fresh random name keeps this run's saved progress apart from any other.
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        PlayerPrefs.Load(file);
        game = ScenePlayer.Game();
        // On first launch the row is seeded at 20, both levels at 1 and both prices at 10.
        Assert.Equal(new[] { 20, 1, 10, 1, 10 }, new[] { "row", "fireSpeedLevel", "fireSpeedPrice", "firePowerLevel", "firePowerPrice" }.Select(Saved));
        PlayerPrefs.SetInt("coin", 15);
        // Fifteen coins buy one speed upgrade at price 10. That leaves 5 coins, raises the level
        // to 2 and the price to 15, and adds 2 to the row, which goes from 20 to 22.
        Play("wait 0.05", "tap upgradeBtnMenu", "tap shotSpeedButton", "wait 0.05");
        PlayerPrefs.Save();
        PlayerPrefs.Load(file);
        // Save then Load clears memory and rereads the file, so this new game starts from the
        // saved values. The row must still be 22, not a freshly seeded 20.
        game = ScenePlayer.Game();
        Play("wait 0.05");
        // The file is deleted before the assertions, so a failed assertion does not leave it
        // behind.
        File.Delete(file);
        Assert.Equal(new[] { 22, 2, 15, 5 }, new[] { "row", "fireSpeedLevel", "fireSpeedPrice", "coin" }.Select(Saved));
    }

    [Fact]
    public void PlayOpensTheGameAndSpawnsANumberedColouredRow() {
        game = ScenePlayer.Game();
        Play("tap playButton", "wait 0.05");
        Assert.False(Open("menuObj"));
        Assert.True(Open("gameObj") && Open("fingerTutorial"));
        List<blockScript> row = game.Blocks.ToList();
        // Each block's value is 20 split across the row, give or take one: with two blocks that is
        // 9 to 11, and with one block it is 19 to 21.
        Assert.InRange(row.Count, 1, 2);
        foreach (blockScript block in row) {
            Assert.InRange(block.blockValue, 20 / row.Count - 1, 20 / row.Count + 1);
            Assert.Equal(block.blockValue.ToString(), block.blockValueText.text);
            // The colour is looked up at value minus 1, so blockColors needs an entry for every
            // value a block can show.
            Assert.Equal(Manager.blockColors[block.blockValue - 1], block.GetComponent<SpriteRenderer>().color);
        }
    }

    [Fact]
    public void RowsKeepComingRaiseTheStageAndOneCarriesLightning() {
        game = ScenePlayer.Game();
        Play("tap playButton", "wait 4.5");
        Assert.Equal(1, Values.stage);
        Assert.DoesNotContain(game.Blocks, block => block.lightningBlock.activeSelf);
        Play("wait 2");
        Assert.Equal(2, Values.stage);
        // Reaching stage 2 raises the row value from the seeded 20 to 24.
        Assert.Equal(24, Values.rowValue);
        Assert.Single(game.Blocks, block => block.lightningBlock.activeSelf);

        game = ScenePlayer.Game();
        // With fire power at level 100 the row is cleared quickly, and the test then checks that a
        // new row follows.
        PlayerPrefs.SetInt("firePowerLevel", 100);
        Play("tap playButton");
        Aim();
        Until(() => !game.Blocks.Any());
        Until(() => game.Blocks.Any(), 0.1f);
    }

    [Fact]
    public void AimTurnsTheTurretInsideTheUpperArcOnly() {
        game = ScenePlayer.Game();
        // Reads the turret's local z angle in degrees.
        float Turret() => game.objects["shooterMid"].transform.localEulerAngles.z;
        // Touching x 540, half the stub's screen width of 1080, leaves the turret aimed straight
        // at 0 degrees.
        Play("tap playButton", "wait 0.1", "touch 540 100", "wait 0.05");
        Assert.True(Open("aim"));
        Assert.False(Open("fingerTutorial"));
        Assert.Equal(0, Turret(), 1);
        Play("drag 300 100", "wait 0.05");
        Assert.Equal(298.5, Turret(), 1);
        // A drag to the other side leaves the turret at 298.5 instead of turning it, which keeps
        // the aim inside its arc.
        Play("drag 1000 220", "wait 0.05");
        Assert.Equal(298.5, Turret(), 1);
        Play("release");
        Assert.False(Open("aim"));
    }

    [Fact]
    public void TheTurretShootsEachDelayAlongItsAimAndTheBottomWallTakesTheBalls() {
        game = ScenePlayer.Game();
        PlayerPrefs.SetInt("fireSpeedLevel", 2);
        Play("tap playButton", "wait 0.45");
        // At speed level 2 no ball is out 0.45 seconds after play begins, and one is out by 0.55.
        Assert.Equal(0, Balls);
        Play("wait 0.1");
        GameObject first = game.objects["ballLightClones"].transform.GetChild(0).gameObject;
        Vector3 velocity = first.GetComponent<Rigidbody>().velocity;
        // The turret still points at 0 degrees, so the first ball goes straight up at about 6.67
        // with no sideways speed.
        Assert.Equal(6.67, velocity.y, 2);
        Assert.Equal(0, velocity.x, 2);
        Play("wait 0.42");
        Assert.Equal(2, Balls);
        // The first ball must leave the live objects within the 9 passed to Until, which is how
        // the bottom wall taking the ball is seen.
        Until(() => !EngineHost.Objects.Contains(first), 9);
    }

    [Fact]
    public void ABallHitScoresAndLowersTheBlockByFirePowerAndALightningBlockPaysACoin() {
        game = ScenePlayer.Game();
        PlayerPrefs.SetInt("firePowerLevel", 2);
        Play("tap playButton");
        Aim();
        Until(() => Manager.point > 0);
        Dictionary<blockScript, int> before = game.Blocks.ToDictionary(block => block, block => block.blockValue);
        Play("wait 0.05");
        Assert.Equal(1, Manager.point);
        KeyValuePair<blockScript, int> hit = Assert.Single(before, pair => pair.Key.blockValue != pair.Value);
        // At fire power level 2 the one block that was hit loses exactly 2, and it leaves the game
        // exactly when its value falls to 0 or below.
        Assert.Equal(hit.Value - 2, hit.Key.blockValue);
        Assert.Equal(hit.Key.blockValue <= 0, !game.Blocks.Contains(hit.Key));
        // A hit on a lightning block pays one coin and spawns a star, which is gone 0.8 seconds
        // later.
        Until(() => Saved("coin") > 0);
        Assert.Equal(1, Saved("coin"));
        Assert.Contains(EngineHost.Objects, go => go.name == "starPrefab(Clone)");
        Play("wait 0.8");
        Assert.DoesNotContain(EngineHost.Objects, go => go.name == "starPrefab(Clone)");
    }

    [Fact]
    public void ABlockOnTheFailLineEndsTheRunAndTheChanceNeedsPoints() {
        game = ScenePlayer.Game();
        Play("tap playButton");
        Aim();
        Until(() => Manager.failState);
        Assert.True(Manager.point > 0);
        // On a loss the run's points are saved as bestPoint and no ball is left in play.
        Assert.Equal(Manager.point, Saved("bestPoint"));
        Assert.Equal(0, Balls);
        Play("wait 0.1");
        // The blocks fade first, so the panel stays hidden for the first 1.9 seconds and appears
        // by 2.1, once the blocks are gone.
        Assert.Contains(game.Blocks, block => block.GetComponent<SpriteRenderer>().color.a < 1);
        Play("wait 1.8");
        Assert.False(Open("failPanel"));
        Play("wait 0.2");
        Assert.Empty(game.Blocks);
        Assert.True(Open("failPanel") && Open("secondChancePanel"));
        // While the second chance is offered the fail panel takes no taps, so a tap cannot restart
        // the run.
        Assert.False(Open("statsFailPanel") || game.Get<Image>("failPanel").raycastTarget);

        game = ScenePlayer.Game();
        // This second run is lost at 0 points, so no second chance is offered and the stats show
        // at once with a tappable panel.
        Manager.firstTimeShooterMid = 100;
        Play("tap playButton");
        Lose();
        Assert.Equal(0, Manager.point);
        Assert.False(Open("secondChancePanel"));
        Assert.True(Open("statsFailPanel") && Open("restartText") && game.Get<Image>("failPanel").raycastTarget);
    }

    [Fact]
    public void TheSecondChanceCountsDownContinuesTheRunOnceAndIsNeverOfferedOffline() {
        game = ScenePlayer.Game();
        Play("tap playButton");
        Aim();
        Lose();
        Assert.Contains("takes no taps now", Play("tap failPanel"));
        // The offer closes by itself within 3.1 seconds and falls back to the stats.
        Play("wait 3.1");
        Assert.False(Open("secondChancePanel"));
        Assert.True(Open("statsFailPanel") && Open("restartText"));

        Play("tap failPanel");
        Aim();
        Lose();
        // Declining prints "Sure devam." and shows the stats panel at once.
        Assert.Contains("Sure devam.", Play("tap noThanksButton"));
        Assert.False(Open("secondChancePanel"));
        Assert.True(Open("statsFailPanel") && Open("restartText") && game.Get<Image>("failPanel").raycastTarget);

        Play("tap failPanel");
        Aim();
        Lose();
        int point = Manager.point, stage = Values.stage;
        string shown = Play("tap secondChanceButton");
        Assert.Contains("[ads] rewarded ad shown", shown);
        Assert.Contains("[analytics] Rewarded Showed: 1", shown);
        Assert.False(Open("failPanel"));
        // Taking the rewarded ad continues the same run: points and stage are kept and the blocks
        // stay under one parent.
        Assert.Equal((point, stage), (Manager.point, Values.stage));
        Assert.Single(game.Blocks.GroupBy(block => block.transform.parent));
        Aim();
        Lose();
        // A second loss in the same run offers no second chance.
        Assert.False(Open("secondChancePanel"));

        // After the offline command, a run with points is still not offered a second chance.
        Play("tap failPanel", "offline");
        Aim();
        Lose();
        Assert.True(Manager.point > 0);
        Assert.False(Open("secondChancePanel"));
    }

    [Fact]
    public void TappingTheFailPanelRestartsFromStageOneAndTheSavedRow() {
        game = ScenePlayer.Game();
        Play("tap playButton");
        Aim();
        Lose();
        Assert.True(Values.stage > 1);
        Play("tap noThanksButton");
        string shown = Play("tap failPanel");
        // A restart goes back to stage 1 and the saved row of 20 with 0 points, and it shows no
        // interstitial.
        Assert.Equal((1, 20, 0), (Values.stage, Values.rowValue, Manager.point));
        Assert.False(Open("failPanel"));
        Assert.Contains("Sure devam.", shown);
        Assert.DoesNotContain("interstitial shown", shown);
    }

    [Fact]
    public void UpgradesTakeTheirPriceAndRaiseLevelPriceAndRowOnlyWithEnoughCoins() {
        game = ScenePlayer.Game();
        PlayerPrefs.SetInt("coin", 25);
        Play("wait 0.05", "tap upgradeBtnMenu");
        Assert.True(Open("upgradePanel"));
        Play("tap shotSpeedButton", "wait 0.05", "tap shotDamageButton", "wait 0.05");
        // Twenty-five coins buy one upgrade of each kind at 10 apiece, leaving 5. Each level goes
        // to 2 and each price to 15, and each upgrade adds 2 to the row, so it reaches 24.
        Assert.Equal(new[] { 5, 2, 15, 2, 15, 24 }, new[] { "coin", "fireSpeedLevel", "fireSpeedPrice", "firePowerLevel", "firePowerPrice", "row" }.Select(Saved));
        // With 5 coins against a price of 15 the button is disabled and no coins are taken.
        Assert.Contains("button disabled", Play("tap shotSpeedButton"));
        Assert.Equal(5, Saved("coin"));
        Play("tap upgradeExitButton");
        Assert.False(Open("upgradePanel"));
    }

    [Fact]
    public void TheEighthLossAsksForARatingWhoseFirstButtonOpensTheStorePage() {
        game = ScenePlayer.Game();
        string store = Play("tap rateButton").Split('\n')[0] + "\n";
        Assert.StartsWith(StorePage, store);
        // With rateUs at 7, the next loss is the eighth, and that loss opens the rating dialog.
        PlayerPrefs.SetInt("rateUs", 7);
        Play("tap playButton");
        Lose();
        Assert.Contains("[dialog] Like this game?", Printed);
        Assert.Equal(store, Play("dialog 1"));
        // The first dialog button closes the dialog, so a second press finds none open.
        Assert.Contains("none is open", Play("dialog 1"));
    }

    [Theory]
    [InlineData("Testing243", "wait 0.1|show|wait 1", "cube1: position (0.00, 0.00, 0.00) scale (3.00, 3.00, 3.00)|cube1: position (0.00, 0.00, 0.00) scale (5.60, 5.60, 5.60)|light: position (0.00, 0.00, 0.00) scale (1.00, 1.00, 1.00) range 8", 1)]
    [InlineData("Testing246", "wait 2.1", "Testing246: position (5.00, 0.00, 0.00)", 1)]
    [InlineData("TestingColorTweening", "wait 1.1", "update:RGBA(0.000, 1.000, 0.000, 1.000) obj:2", 1)]
    [InlineData("TestingDescr", "call startTween|wait 0.5|call checkTweenDescr|wait 0.6|call checkTweenDescr", "isTweening:True|isTweening:False|go: position (10.00, 0.00, 0.00)", 1)]
    [InlineData("TestingIssue", "wait 1|key A|wait 2.1|show|key D|wait 2.1", "TestingIssue: position (100.00, 100.00, 100.00)|TestingIssue: position (0.00, 0.00, 0.00)", 1)]
    [InlineData("TestingIssue2", "wait 4", "go: position (0.00, 0.00, 50.00)", 1)]
    [InlineData("TestingMaxTweens", "wait 3", "finishes Time:0|Cube: position (100.00, 0.00, 0.00)", 20)]
    public void TheTweenScriptsReachTheEndStateTheirCommentsDescribe(string script, string commands, string expected, int times) {
        game = ScenePlayer.Testing(script);
        // A final show prints the end state of every object, and each expected prefix must then
        // start at least times printed lines; TestingMaxTweens needs 20.
        string shown = Play(commands.Split('|').Append("show").ToArray());
        foreach (string line in expected.Split('|')) Assert.True(shown.Split('\n').Count(printed => printed.StartsWith(line)) >= times, line);
    }
}
