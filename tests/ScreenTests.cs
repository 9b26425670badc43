/*
 * Runs the whole game end to end through HostRun. withUser seeds saved user data, and run executes
 * a script of taps, swipes and "screen" dumps, returning one log. HostRun.after picks the log text
 * that follows the n-th use of a command. Dump lines give a node path, then what it shows, with
 * "(takes no taps)" marking buttons that ignore input. One HostRun keeps its preferences across
 * run calls, which is how persistence is checked.
 */
using System.Text.RegularExpressions;
using Xunit;

public class BattleMenuTests
{
    [Fact]
    public void theMenuOpensAndClosesAndLeadsToSettingsLevelSelectAndTheHall()
    {
        HostRun host = new HostRun().withUser("UserFirstGame#1");
        string output = host.run("tap btnGo", "tap menuOn", "screen", "tap menuOff", "screen", "tap setBtn",
            "tap menuOn", "tap setBtn", "screen", "tap SetingUI(Clone)/BackBtn", "tap chenkPointBtn", "screen",
            "tap CheckpointUI(Clone)/BackBtn", "tap backBtn", "screen");
        string open = HostRun.after(output, "screen", 1);
        Assert.Contains("Btns/menusBtn: anim menu speed 1", open);
        // The trailing newline pins the end of the line, proving that the open menu's button has
        // no "(takes no taps)" suffix.
        Assert.Contains("Btns/menusBtn/setBtn: image, button\n", open);
        Assert.Contains("Btns/menuOff: image, button", open);

        string closed = HostRun.after(output, "screen", 2);
        // Closing replays the menu animation at speed -1, and the buttons then refuse taps.
        Assert.Contains("Btns/menusBtn: anim menu speed -1", closed);
        Assert.Contains("Btns/menusBtn/setBtn: image, button (takes no taps)", closed);
        // The first "tap setBtn" hits the closed menu and is reported as refused.
        Assert.Contains("takes no taps", HostRun.after(output, "tap setBtn", 1));

        // Every line of the third dump lies under the settings window.
        Assert.All(HostRun.after(output, "screen", 3).TrimEnd().Split('\n'), line => Assert.StartsWith("MainCanvas/Window/SetingUI(Clone)/", line));
        string levels = HostRun.after(output, "screen", 4);
        Assert.DoesNotContain("SetingUI", levels);
        Assert.Contains("CheckpointUI(Clone)/BgStrip/Text: \"1/16\"", levels);

        // Backing out of the level select and then the battle returns to the hall with no battle
        // or level UI left.
        string hall = HostRun.after(output, "screen", 5);
        Assert.DoesNotContain("CheckpointUI", hall);
        Assert.DoesNotContain("Checkpoint/CanCut", hall);
        Assert.DoesNotContain("BattleUIManage", hall);
        Assert.Contains("Bgs/1/content/schedule/Text: \"1/16\"", hall);
    }
}

public class LevelSelectTests
{
    /// <summary>
    /// Escaping makes brackets such as "(Clone)" match literally, not as a regex group.
    /// </summary>
    private static int count(string text, string part)
    {
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }

    [Fact]
    public void levelsShowStarsLocksAndBossMarksAndAReachedOnePlays()
    {
        // The finishDic entries are joined by "+", and each has the form key=value.
        HostRun host = new HostRun().withUser("UserFirstGame#1,finishDic#0=0+17=3+18=1+19=0");
        string output = host.run("tap Bgs/1/content/btnGo", "tap menuOn", "tap chenkPointBtn", "screen",
            "tap item(Clone) 1", "screen", "tap menuOn", "tap chenkPointBtn", "tap CheckpointUI(Clone)/BackBtn", "screen");
        string levels = HostRun.after(output, "screen", 1);
        Assert.Contains("CheckpointUI(Clone)/BgStrip/Text: \"3/16\"", levels);
        Assert.Contains("CheckpointUI(Clone)/HowTitle/USA", levels);
        Assert.Contains("Content/item/display/2/1: image", levels);
        // The newline pins each star image path at the line's end.
        Assert.Contains("Content/item(Clone)/display/0/1: image\n", levels);
        Assert.Contains("Content/item(Clone)/display/1/0: image\n", levels);
        // With this save, the level select shows 2 boss marks, 11 locks and 13 items that refuse
        // taps.
        Assert.Equal(2, count(levels, "item(Clone)/boss: image"));
        Assert.Equal(11, count(levels, "item(Clone)/lock: image"));
        Assert.Equal(13, count(levels, "item(Clone): image, button (takes no taps)"));

        string played = HostRun.after(output, "screen", 2);
        // Tapping the item with argument 1 starts level 2 and closes the level select.
        Assert.Contains("lvlBg/level: \"2\"", played);
        Assert.DoesNotContain("CheckpointUI", played);
        Assert.DoesNotContain("CheckpointUI", HostRun.after(output, "screen", 3));
    }
}

public class SettingsTests
{
    [Fact]
    public void soundAndMusicSwitchesAreKeptAcrossStartsAndLanguageOpensFromHere()
    {
        HostRun host = new HostRun();
        string first = host.run("tap hallBtns/seting", "screen", "tap Sound/On", "tap BgMusic/On", "screen");
        Assert.Contains("SetingUI(Clone)/Sound/On", HostRun.after(first, "screen", 1));
        Assert.Contains("SetingUI(Clone)/BgMusic/On", HostRun.after(first, "screen", 1));
        // Tapping a switch's On button flips it to Off.
        Assert.Contains("SetingUI(Clone)/Sound/Off", HostRun.after(first, "screen", 2));
        Assert.Contains("SetingUI(Clone)/BgMusic/Off", HostRun.after(first, "screen", 2));

        // The same host runs again, so the switch states set in the first run are read back from
        // its preferences.
        string second = host.run("tap hallBtns/seting", "screen", "tap Language/Button", "screen", "tap LanguageUI(Clone)/BackBtn", "tap SetingUI(Clone)/BackBtn", "screen");
        // Music stays off here, and 1002 is what SoundTests sees logged when music is switched
        // back on.
        Assert.DoesNotContain("[audio] 1002", second);
        Assert.Contains("SetingUI(Clone)/Sound/Off", HostRun.after(second, "screen", 1));
        Assert.Contains("SetingUI(Clone)/BgMusic/Off", HostRun.after(second, "screen", 1));
        Assert.Contains("LanguageUI(Clone)/Catalogue", HostRun.after(second, "screen", 2));
        Assert.DoesNotContain("SetingUI", HostRun.after(second, "screen", 2));
        Assert.DoesNotContain("UI(Clone)", HostRun.after(second, "screen", 3));
    }
}

public class LanguageTests
{
    [Fact]
    public void aToggleSetsTheLanguageTurnsTheOthersOffAndBackReturnsToSettingsWithItOn()
    {
        HostRun host = new HostRun();
        string output = host.run("tap hallBtns/seting", "tap Language/Button", "screen", "tap DE", "tap JP", "screen",
            "tap LanguageUI(Clone)/BackBtn", "screen", "tap Language/Button", "screen");
        // EN is on before any tap.
        Assert.Contains("Content/EN: toggle on", HostRun.after(output, "screen", 1));
        string picked = HostRun.after(output, "screen", 2);
        Assert.Contains("Content/JP: toggle on", picked);
        // Exactly one toggle is on, so picking JP turned DE off.
        Assert.Single(Regex.Matches(picked, "toggle on"));
        Assert.Contains("SetingUI(Clone)/Language/Button", HostRun.after(output, "screen", 3));
        Assert.DoesNotContain("LanguageUI", HostRun.after(output, "screen", 3));
        string again = HostRun.after(output, "screen", 4);
        Assert.Contains("Content/JP: toggle on", again);
        Assert.Single(Regex.Matches(again, "toggle on"));
        // The choice is stored under two separate preference keys.
        Assert.Contains("\"I2 Language\":\"s:JP\"", host.prefs);
        Assert.Contains("UserLanguage#JP", host.prefs);
    }
}

public class SoundTests
{
    [Fact]
    public void effectsAndMusicFollowTheirSwitches()
    {
        HostRun host = new HostRun().withUser("UserFirstGame#1,finishDic#0=0+32=0");
        string output = host.run("tap hallBtns/seting", "tap Sound/On", "tap BgMusic/On", "tap SetingUI(Clone)/BackBtn",
            "tap Bgs/1/content/btnGo", "swipe 540 1500 540 100", "tap Success/nextBtn", "tap menuOn", "tap setBtn", "tap BgMusic/Off");
        // Click sound 6001 still logs on the tap that turns effects off. With both switches then
        // off, entering a level, swiping and moving on log no audio.
        Assert.Contains("[audio] 6001", HostRun.after(output, "tap Sound/On"));
        Assert.DoesNotContain("[audio]", HostRun.after(output, "tap BgMusic/On"));
        Assert.DoesNotContain("[audio]", HostRun.after(output, "tap Bgs/1/content/btnGo"));
        Assert.DoesNotContain("[audio]", HostRun.after(output, "swipe 540 1500 540 100"));
        Assert.DoesNotContain("[audio]", HostRun.after(output, "tap Success/nextBtn"));
        // Switching music back on logs 1002.
        Assert.Contains("[audio] 1002", HostRun.after(output, "tap BgMusic/Off"));
    }
}
