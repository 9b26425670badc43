/*
 * Runs the whole game through HostRun, which plays a script of commands (screen prints the scene,
 * tap an object path, swipe between two screen points, pause, resume) and returns the printed
 * output. after picks out what the nth run of a command printed, up to the next command. These
 * tests cover the first start, the hall's pages, the app activation call and the move of old saved
 * keys into the packed save.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void firstStartShowsTheHallPlaysTheMusicAndPicksTheSystemLanguageOnce()
    {
        HostRun host = new HostRun();
        // runIn passes a system locale. On this first start the French one is chosen and stored,
        // and the second run, with a German locale, keeps it, since no language line is logged.
        string first = host.runIn("fr_FR.UTF-8", "screen");
        Assert.Contains("[audio] 1002", first);
        Assert.Contains("当前语言FR", first);
        Assert.Contains("Bgs/1/content/schedule/Text: \"1/16\"", HostRun.after(first, "screen"));
        Assert.DoesNotContain("BattleUIManage", HostRun.after(first, "screen"));
        Assert.Contains("UserLanguage#FR", host.prefs);

        string second = host.runIn("de_DE.UTF-8", "screen");
        Assert.DoesNotContain("当前语言", second);
        Assert.Contains("\"I2 Language\":\"s:FR\"", host.prefs);
    }
}

public class HallTests
{
    [Fact]
    public void buttonsAndLowSwipesMoveBetweenThePagesWithTheirProgress()
    {
        // finishDic lists levels 17 and 18, which belong to page 1, and level 1, which belongs to
        // page 2, so their progress reads 2/16 and 1/16.
        HostRun host = new HostRun().withUser("finishDic#0=0+17=3+18=0+1=1");
        string output = host.run("screen", "tap rightBtn", "screen", "tap rightBtn", "screen", "tap Bgs/3/content/btnGo", "screen",
            "swipe 200 1000 900 1000", "screen", "swipe 200 200 900 200", "screen", "swipe 900 300 200 300", "screen");
        Assert.Contains("Bgs/1/content/schedule/Text: \"2/16\"", HostRun.after(output, "screen", 1));
        Assert.DoesNotContain("leftBtn", HostRun.after(output, "screen", 1));

        string china = HostRun.after(output, "screen", 2);
        Assert.Contains("Bgs/2/content/schedule/Text: \"1/16\"", china);
        Assert.DoesNotContain("Bgs/1/", china);
        Assert.Contains("leftBtn", china);

        string building = HostRun.after(output, "screen", 3);
        Assert.Contains("Bgs/3/content/btnGo", building);
        Assert.DoesNotContain("rightBtn", building);
        Assert.Contains("Bgs/3/content/btnGo: image, button, anim FloatText", HostRun.after(output, "screen", 4));

        // The drag at y 1000 leaves page 3 showing. The drag at y 200 moves back to page 2, and
        // the leftward drag at y 300 moves on to page 3 again.
        Assert.Contains("Bgs/3/", HostRun.after(output, "screen", 5));
        Assert.Contains("Bgs/2/", HostRun.after(output, "screen", 6));
        Assert.Contains("Bgs/3/", HostRun.after(output, "screen", 7));
    }
}

public class FacebookTests
{
    [Fact]
    public void theAppIsActivatedOnStartAndOnResume()
    {
        string output = new HostRun().run("pause", "resume");
        Assert.Contains("[facebook] app activated", output.Substring(0, output.IndexOf("> pause")));
        Assert.DoesNotContain("[facebook]", HostRun.after(output, "pause"));
        Assert.Contains("[facebook] app activated", HostRun.after(output, "resume"));
    }
}

public class SavingTests
{
    [Fact]
    public void oldKeysMoveIntoThePackedSaveWhichQuitKeepsForTheNextStart()
    {
        // Prefs are typed values keyed by name (i: int, s: string). countryNow 2 opens page 2, and
        // finishDic with levels 1 and 2 gives 2/16, both before and after the old keys are packed.
        HostRun host = new HostRun().withPrefs("{\"user._gem\":\"i:3\",\"user.countryNow\":\"i:2\",\"user.FINISHDIC\":\"s:0=0+1=2+2=0\",\"SetLanguage\":\"s:true\"}");
        string first = host.run("screen", "tap hallBtns/seting", "tap Language/Button", "tap TW");
        Assert.Contains("Bgs/2/content/schedule/Text: \"2/16\"", HostRun.after(first, "screen"));
        Assert.DoesNotContain("user.countryNow", host.prefs);
        Assert.DoesNotContain("user.FINISHDIC", host.prefs);
        Assert.Contains("countryNow#2", host.prefs);
        Assert.Contains("finishDic#0=0+1=2+2=0", host.prefs);
        Assert.Contains("UserLanguage#TW", host.prefs);

        string second = host.run("screen");
        Assert.Contains("Bgs/2/content/schedule/Text: \"2/16\"", HostRun.after(second, "screen"));
    }
}
