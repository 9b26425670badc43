/*
 * Plays levels through HostRun scripts: entering a set from the hall, the first-game guide,
 * cutting, star results and failure, and the buttons that retry, skip, unlock or go on. In
 * finishDic, page 1 holds levels 17 to 32 and page 2 holds levels 1 to 16, and a Go button starts
 * at the highest level listed for its page. Without UserFirstGame#1, the first game shows the
 * guide.
 */
using Xunit;

public class PlayFromHallTests
{
    [Fact]
    public void aGoButtonEntersItsSetAtTheHighestLevelReached()
    {
        HostRun host = new HostRun().withUser("UserFirstGame#1,finishDic#0=0+1=2+2=0+17=0");
        // finishDic lists levels 1 and 2 for page 2, so play opens level 2 with three strokes and
        // a 30% target.
        string screen = HostRun.after(host.run("tap rightBtn", "tap Bgs/2/content/btnGo", "screen"), "screen");
        Assert.Contains("Main Camera/Bg: sprite 1", screen);
        Assert.Contains("Checkpoint/NonCut/1: sprite at (0, -6) rot 0 scale 1", screen);
        Assert.Contains("Checkpoint/NonCut/1/collider: friction 0.6", screen);
        Assert.Contains("Checkpoint/CanCut/2: sprite at (0, -3) rot 10 scale 0.8, mass 8 Dynamic, friction 0.4", screen);
        Assert.Contains("lvlBg/level: \"2\"", screen);
        Assert.Contains("Percentage: \"0/30%\"", screen);
        Assert.Contains("Strokes/Text: \"3\"", screen);
        Assert.DoesNotContain("HallUI", screen);
    }
}

public class GuideTests
{
    [Fact]
    public void aFirstGameSetsTheObstacleShowsTheHintAndCutsAlongItOnRelease()
    {
        HostRun host = new HostRun().withUser("finishDic#0=0+2=0,countryNow#2");
        // The first game makes the cuttable building upright (rot 0) and Static and draws a
        // vertical hint at x 0. The short drag at y 1000 still cuts along that line, giving 50%
        // for one stroke.
        string output = host.run("tap Bgs/2/content/btnGo", "wait 1", "screen", "swipe 100 1000 300 1000", "screen");
        string hint = HostRun.after(output, "screen", 1);
        Assert.Contains("Checkpoint/CanCut/2: sprite at (0, -3) rot 0 scale 0.8, mass 8 Static", hint);
        Assert.Contains("Main/finger: image", hint);
        Assert.Contains("Main/TipsLine: line from (0.0, 1.0, 0.0) to (0.0, -7.0, 0.0)", hint);

        string cut = HostRun.after(output, "screen", 2);
        Assert.Contains("Percentage: \"50/30%\"", cut);
        Assert.Contains("Strokes/Text: \"2\"", cut);
        Assert.DoesNotContain("TipsLine", cut);
    }
}

public class CutTests
{
    [Fact]
    public void aSwipeAcrossTheBuildingCutsItAndOneAcrossNothingDoesNot()
    {
        HostRun host = new HostRun().withUser("UserFirstGame#1");
        // With no levels listed, page 1 opens level 17. A drag at x 100 misses the building and
        // changes neither strokes, percentage nor the stroke animation. The drag at x 590 splits
        // mass 8 into 2 and 6, and 2 of 8 is the 25% shown.
        string output = host.run("tap Bgs/1/content/btnGo", "swipe 100 1500 100 100", "screen", "swipe 590 1500 590 100", "screen", "swipe 100 1500 100 100", "screen");
        string missed = HostRun.after(output, "screen", 1);
        Assert.Contains("Checkpoint/CanCut/2: sprite", missed);
        Assert.Contains("Strokes/Text: \"3\"", missed);
        Assert.DoesNotContain("Strokes: anim", missed);
        Assert.Contains("Percentage: \"0/30%\"", missed);

        string cut = HostRun.after(output, "screen", 2);
        Assert.Contains("Checkpoint/CanCut/2 (1): sprite at (0, -2) rot 0 scale 1, mass 2", cut);
        Assert.Contains("Checkpoint/CanCut/2 (2): sprite at (0, -2) rot 0 scale 1, mass 6", cut);
        Assert.Contains("Strokes/Text: \"2\"", cut);
        Assert.Contains("Percentage: \"25/30%\"", cut);
        Assert.Contains("Top/Strokes: anim line", cut);
        // The third drag misses again and costs no stroke.
        Assert.Contains("Strokes/Text: \"2\"", HostRun.after(output, "screen", 3));
    }
}

public class RatingTests
{
    /// <summary>
    /// run also takes several commands in one argument, one per line.
    /// </summary>
    private const string levelSelect = "tap menuOn\ntap chenkPointBtn\nscreen";

    [Fact]
    public void anEarlyThreeStarResultIsSavedAndAWorseOneLaterDoesNotLowerIt()
    {
        HostRun host = new HostRun().withUser("UserFirstGame#1");
        // The first drag, through the middle at x 540, wins at once with audio 5001. After a
        // retry, three cuts end at 75% with a lower star display.
        string output = host.run("tap Bgs/1/content/btnGo", "swipe 540 1500 540 100", "screen",
            "tap againBtn", "swipe 590 1500 590 100", "swipe 490 1500 490 100", "swipe 540 1500 540 100", "screen");
        string best = HostRun.after(output, "screen", 1);
        Assert.Contains("[audio] 5001", HostRun.after(output, "swipe 540 1500 540 100", 1));
        Assert.Contains("Tips/Success/display/2/1: image", best);
        Assert.DoesNotContain("Tips/Lock", best);

        string worse = HostRun.after(output, "screen", 2);
        Assert.Contains("Percentage: \"75/30%\"", worse);
        Assert.Contains("Tips/Success/display/0/1: image", worse);
        Assert.Contains("Tips/Success/display/1/0: image", worse);

        // The level list still shows the first result's stars, so the better result is kept.
        string stars = HostRun.after(host.run("tap Bgs/1/content/btnGo", levelSelect), "screen");
        Assert.Contains("Content/item/display/2/1: image", stars);
    }

    [Fact]
    public void runningOutOfCutsBelowTheTargetFailsAndOffersLock()
    {
        HostRun host = new HostRun().withUser("UserFirstGame#1");
        // Three thin slices near the right edge take only 15%, under the 30% target. The last
        // stroke fails with audio 4001, shows Fail and Lock, and still records level 17 with 0.
        string output = host.run("tap Bgs/1/content/btnGo", "swipe 630 1500 630 100", "swipe 620 1500 620 100", "swipe 610 1500 610 100", "screen");
        string screen = HostRun.after(output, "screen");
        Assert.Contains("[audio] 4001", HostRun.after(output, "swipe 610 1500 610 100"));
        Assert.Contains("Percentage: \"15/30%\"", screen);
        Assert.Contains("Tips/Fail: \"Fail\"", screen);
        Assert.Contains("Tips/Lock: image, button", screen);
        Assert.DoesNotContain("Tips/Success", screen);
        Assert.Contains("17=0", host.prefs);
    }
}

public class NextLevelTests
{
    [Fact]
    public void retryRebuildsNextOffersGoonAndLockAndLockRestartsWithTheGuide()
    {
        HostRun host = new HostRun().withUser("UserFirstGame#1");
        // Retry rebuilds the level with full strokes. Bottom/nextBtn, before passing, offers Goon
        // and Lock, and Lock, after a wait, clears the panels and starts the guide line.
        string output = host.run("tap Bgs/1/content/btnGo", "swipe 590 1500 590 100", "tap againBtn", "screen",
            "tap Bottom/nextBtn", "screen", "tap Lock", "wait 1", "screen");
        string retried = HostRun.after(output, "screen", 1);
        Assert.Contains("Checkpoint/CanCut/2: sprite", retried);
        Assert.Contains("Strokes/Text: \"3\"", retried);
        Assert.Contains("Percentage: \"0/30%\"", retried);

        string next = HostRun.after(output, "screen", 2);
        Assert.Contains("Tips/Goon: \"Goon\"", next);
        Assert.Contains("Tips/Lock: image, button", next);

        string locked = HostRun.after(output, "screen", 3);
        Assert.DoesNotContain("Tips/", locked);
        Assert.Contains("Main/TipsLine: line", locked);
    }

    [Fact]
    public void theSuccessPanelsNextGoesOnAndPastTheLastLevelOfASetToTheOtherSet()
    {
        // Level 32 is the last of page 1 and level 16 the last of page 2, so passing either moves
        // to level 1 of the other set, with that set's music (1001 or 1002) and background.
        string last = "tap Bgs/1/content/btnGo\nswipe 540 1500 540 100\ntap Success/nextBtn\nscreen";
        string usa = new HostRun().withUser("UserFirstGame#1,finishDic#0=0+32=0").run(last);
        Assert.Contains("[audio] 1001", HostRun.after(usa, "tap Success/nextBtn"));
        Assert.Contains("lvlBg/level: \"1\"", HostRun.after(usa, "screen"));
        Assert.Contains("Main Camera/Bg: sprite 1", HostRun.after(usa, "screen"));

        string china = new HostRun().withUser("UserFirstGame#1,finishDic#0=0+16=0,countryNow#2").run(last.Replace("Bgs/1", "Bgs/2"));
        Assert.Contains("[audio] 1002", HostRun.after(china, "tap Success/nextBtn"));
        Assert.Contains("lvlBg/level: \"1\"", HostRun.after(china, "screen"));
        Assert.Contains("Main Camera/Bg: sprite 2", HostRun.after(china, "screen"));

        HostRun host = new HostRun().withUser("UserFirstGame#1");
        // A fresh user passes level 1 and goes on to level 2, and choosing item(Clone) 1 from the
        // level list opens level 2 again.
        string second = host.run(last, "tap menuOn", "tap chenkPointBtn", "tap item(Clone) 1", "screen");
        Assert.Contains("lvlBg/level: \"2\"", HostRun.after(second, "screen", 1));
        Assert.Contains("lvlBg/level: \"2\"", HostRun.after(second, "screen", 2));
    }
}
