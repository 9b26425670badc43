/*
 * Checks the data rows and the saved user state. Tables load once per type and give null or empty
 * when a row or file is missing, list fields split on commas and colons, numbers parse with a dot
 * in any culture, and random fields stay in range. Progress, stages and skins live in one packed
 * AllData string, and old per-field keys are moved into it. Both classes share the "game"
 * collection because they use the same singletons and PlayerPrefs.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

[Collection("game")]
public class DataTests
{
    [Fact]
    public void tablesLoadOnceAndAMissingRowOrFileGivesNothing()
    {
        DataTable<ArenaLayoutData> layout = DataManage.Manage.getTable<ArenaLayoutData>();
        // getTable caches per type. With 32 rows, id 33 gives null, and ShopData, with no rows,
        // gives an empty table rather than null.
        Assert.Same(layout, DataManage.Manage.getTable<ArenaLayoutData>());
        Assert.Equal(32, layout.table.Count);
        Assert.Equal("3,30:2,40:1,50", layout.getData(1).starClass);
        Assert.Null(layout.getData(33));
        Assert.Empty(DataManage.Manage.getTable<ShopData>().table);
    }

    [Fact]
    public void listFieldsAreSplitIntoTheirParts()
    {
        Assert.Equal(new int[] { 3, 5, 8 }, JsonUtility.FromJson<ArenaLayoutData>("{\"parameter\":\"3,5,8\"}").parameterArray);
        Assert.Equal(new string[] { "1", "tower", " 2" }, new ParameterData { parameter = "1,tower, 2" }.TerraceDataAry);
        Assert.Equal(new int[] { 3, 7, 9 }, new ShopSortData { propid = "3:7:9" }.ItemAry);
        // award splits on commas into entries and each entry on colons, so entries can differ in
        // length.
        int[][] awards = new LvawardData { award = "1:50,2:3:4" }.awardDataAry;
        Assert.Equal(new int[] { 1, 50 }, awards[0]);
        Assert.Equal(new int[] { 2, 3, 4 }, awards[1]);
    }

    [Fact]
    public void numbersInTheRowsAreReadWithADotInEveryCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture writes decimals with a comma, which is also the row separator here, so
        // the fields must parse with a dot. The finally restores the culture for later tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            BuildingData building = new BuildingData("1,1,0.8,10,0.4,0,-2.5,0".Split(','));
            Assert.Equal(0.8f, building.zoom);
            Assert.Equal(-2.5f, building.buildingPos.y);
            Assert.Equal(1.5f, new CutObjData("2,1.5,-2,0,0".Split(',')).cutObjPos.x);
            Assert.Equal(0.5f, new tipsPowerData("2,0.5".Split(',')).tipsPower);
            Assert.Equal(12.5f, new ShopData { price = "1:12.5" }.ItemPrice);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void awardsAndPricesReadIdAndCount()
    {
        LoginPackData login = new LoginPackData { award = "3:50" };
        Assert.Equal(3, login.AwardId);
        Assert.Equal(50, login.AwardNum);
        TaskData task = new TaskData { award = "4:2" };
        Assert.Equal(4, task.AwardId);
        Assert.Equal(2, task.AwardNum);
        // random 1 makes an item random and 2 does not. A price with no colon, "-1", is read as
        // the price itself.
        ShopData shop = new ShopData { award = "7:3", price = "1:12.5", random = 1 };
        Assert.Equal(7, shop.awardId);
        Assert.Equal(3, shop.awardNum);
        Assert.Equal(12.5f, shop.ItemPrice);
        Assert.True(shop.isRandom);
        ShopData free = new ShopData { price = "-1", random = 2 };
        Assert.Equal(-1f, free.ItemPrice);
        Assert.False(free.isRandom);
    }

    [Fact]
    public void randomFieldsStayWithinTheirBounds()
    {
        CheckPointData checkPoint = new CheckPointData { parameter = "3,5,8", interval = "2,6" };
        PackageData package = new PackageData { award = "5:10:20" };
        HashSet<int> counts = new HashSet<int>();
        HashSet<int> signs = new HashSet<int>();
        // With 500 draws, missing one of 11 counts is under 11 × (10/11)^500, so the set checks
        // below are stable.
        for (int i = 0; i < 500; i++)
        {
            Assert.Contains(checkPoint.parameterId, new int[] { 3, 5, 8 });
            int offset = checkPoint.yInterval;
            // Interval 2,6 gives a size from 2 to 5, with either sign, so the upper bound is left
            // out.
            Assert.InRange(System.Math.Abs(offset), 2, 5);
            signs.Add(System.Math.Sign(offset));
            counts.Add(package.AwardNum);
        }
        Assert.Equal(2, signs.Count);
        Assert.Equal(5, package.AwardId);
        // Seeing all 11 values from 10 to 20 shows that both bounds of 5:10:20 are included.
        Assert.Equal(11, counts.Count);
        foreach (int count in counts)
        {
            Assert.InRange(count, 10, 20);
        }
    }
}

[Collection("game")]
public class UserDataTests
{
    [Fact]
    public void finishedLevelsStartAtZeroAreReplacedOrAppendedAndReadSpacesAsPlus()
    {
        OS_User user = OS_User.Mange;
        // Replacing UserDic clears what earlier tests left in the singleton.
        user.UserDic = new Dictionary<string, string>();
        Assert.Equal("0=0", user.finishDic);
        user.addFinishNum(17, "0");
        user.addFinishNum(17, "3");
        user.addFinishNum(18, "1");
        Assert.Equal("0=0+17=3+18=1", user.finishDic);
        // A space, as in "0=0 5=2", reads as "+" and is written back as one.
        user.finishDic = "0=0 5=2";
        Assert.Equal("2", user.UserFinishDic[5]);
        Assert.Equal("0=0+5=2", user.finishDic);
    }

    [Fact]
    public void stageAndSkinListsTakeOnlyNewIds()
    {
        OS_User user = OS_User.Mange;
        user.UserDic = new Dictionary<string, string>();
        // An old user.STAGEID key is read and at once packed into AllData as stageID.
        PlayerPrefs.SetString("user.STAGEID", "0+7");
        Assert.Equal("0+7", user.stageID);
        Assert.Equal("stageID#0+7", PlayerPrefs.GetString("AllData"));
        user.stageID = "0+3 5";
        // Ids already held, such as stage 3 or skin 1, are skipped; new ones are added at the end.
        user.addStageID(3);
        user.addStageID(9);
        Assert.Equal(new int[] { 0, 3, 5, 9 }, user.UserStageIDArray);
        Assert.Equal(new int[] { 1 }, user.UserSkinArray);
        user.addSkin(1);
        user.addSkin(4);
        Assert.Equal("1+4", user.skins);
    }

    [Fact]
    public void theUserDataIsPackedAndReadBackAndAnEmptySaveKeepsTheLastOne()
    {
        PlayerPrefsExtend prefs = PlayerPrefsExtend.Interface;
        prefs.Save(new Dictionary<string, string> { { "a", "1" }, { "finishDic", "0=0+2=3" } });
        // Pairs are packed as key#value and joined by commas.
        Assert.Equal("a#1,finishDic#0=0+2=3", PlayerPrefs.GetString("AllData"));
        // Saving an empty dictionary leaves the last packed data, which GetValue then reads back.
        prefs.Save(new Dictionary<string, string>());
        Dictionary<string, string> read = null;
        prefs.GetValue<OS_User>((dic) => read = dic);
        Assert.Equal("0=0+2=3", read["finishDic"]);
        prefs.Saves(new Dictionary<int, string> { { 3, "c" } });
        // Saves with int keys writes the same format and replaces the earlier data.
        Assert.Equal("3#c", PlayerPrefs.GetString("AllData"));
    }

    [Fact]
    public void oldUserKeysMoveOnceAndAreDeleted()
    {
        PlayerPrefs.SetString("AllData", "countryNow#1");
        PlayerPrefs.SetInt("user._gem", 5);
        PlayerPrefs.SetInt("user.countryNow", 2);
        PlayerPrefs.SetInt("user._useUSAID", -3);
        PlayerPrefs.SetString("user.UserLanguage", "KO");
        Dictionary<string, string> moved = null;
        // The old countryNow 2 wins over the packed 1, the negative _useUSAID comes out as 0, and
        // each old key is deleted once read.
        PlayerPrefsExtend.Interface.GetValue<OS_User>((dic) => moved = dic);
        Assert.Equal("2", moved["countryNow"]);
        Assert.Equal("0", moved["_useUSAID"]);
        Assert.Equal("KO", moved["UserLanguage"]);
        Assert.False(PlayerPrefs.HasKey("user.countryNow"));
        Assert.False(PlayerPrefs.HasKey("user.UserLanguage"));

        Dictionary<string, string> next = null;
        // With the old keys gone and nothing saved, the packed value 1 returns.
        PlayerPrefsExtend.Interface.GetValue<OS_User>((dic) => next = dic);
        Assert.Equal("1", next["countryNow"]);

        PlayerPrefs.SetInt("user._gem", 5);
        PlayerPrefs.SetFloat("user.volume", 0.5f);
        // With OldSettings, whose only member is a float volume, the old float key is read back as
        // "0.5".
        PlayerPrefsExtend.Interface.GetValue<OldSettings>((dic) => moved = dic);
        Assert.Equal("0.5", moved["volume"]);
    }

    private class OldSettings
    {
        public float volume { get; set; }
    }

    [Fact]
    public void losingFocusSavesTheUserData()
    {
        OS_User.Mange.UserLanguage = "SV";
        // Losing focus, broadcast as false, makes the game write AllData.
        GameScene.capture(() => EngineLoop.Broadcast("OnApplicationFocus", false));
        Assert.Contains("UserLanguage#SV", PlayerPrefs.GetString("AllData"));
    }

    [Fact]
    public void theSoundLockKeepsTheEffectsAsTheyWere()
    {
        SoundManager sound = SoundManager.Manage;
        sound.Locked = true;
        string locked = GameScene.capture(() =>
        {
            // While Locked, turning effects off with 0 has no effect and 6001 still plays.
            // Unlocked, the same setting silences it, and 1 is put back for later tests.
            sound.SavePlayState = 0;
            sound.playEffectById(6001);
        });
        sound.Locked = false;
        string unlocked = GameScene.capture(() =>
        {
            sound.SavePlayState = 0;
            sound.playEffectById(6001);
            sound.SavePlayState = 1;
        });
        Assert.Equal("[audio] 6001\n", locked);
        Assert.Equal(string.Empty, unlocked);
    }
}
