/*
 * Checks what survives a restart: the daily reward streak, gang progress, revenue earned while the
 * game was closed, recovery from an unreadable save, and the dates and flags kept by
 * PlayerPrefsEx. Restart quits and boots on the same save folder, while a plain Program.Boot
 * leaves out the quit step. The revenue test edits the save file itself with BinaryFormatter
 * between the quit and the boot.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using StandIn;
using VALRABEX.Plugins.DailyReward;
using VALRABEX.Utils;
using Xunit;

public class SaveTests : GameTest
{
    const string Panel = "Canvas/dailyRewardUIHandler/panel";

    [Fact]
    public void DailyRewardIsOfferedOnceADayAndCountsTheStreak()
    {
        // A fresh profile is offered the day 1 reward of 100 gold.
        Assert.True(Shown(Panel));
        Assert.Equal("Day 1", TextAt(Panel + "/dayText"));
        Assert.Equal("100", TextAt(Panel + "/rewardText"));
        Click(Panel + "/claimButton");
        Assert.Equal(600, Data.Gold);
        Assert.False(Shown(Panel));
        Assert.True(File.Exists(SaveFile));

        // Claimed today, so the panel stays shut on the next start.
        Restart();
        Assert.False(Shown(Panel));
        Assert.Equal(600, Data.Gold);

        // A claim dated yesterday continues the streak to day 2.
        DailyRewardScript.LastDailyReward = DateTime.Today.AddDays(-1);
        Restart();
        Assert.Equal("Day 2", TextAt(Panel + "/dayText"));
        // Closed without claiming, then opened again the same day: the streak holds.
        Restart();
        Assert.Equal("Day 2", TextAt(Panel + "/dayText"));
        Click(Panel + "/claimButton");
        // The day 2 reward is 200, taking 600 to 800.
        Assert.Equal(800, Data.Gold);

        // A gap of two days breaks the streak back to day 1.
        DailyRewardScript.LastDailyReward = DateTime.Today.AddDays(-2);
        Restart();
        Assert.Equal("Day 1", TextAt(Panel + "/dayText"));
    }

    [Fact]
    public void ProgressComesBackOnTheNextStart()
    {
        OpenChooseMenu();
        GangData gang = Data.gangsData[0];
        Data.Gold = 1234;
        Data.gangsData[1].bought = true;
        gang.winMatchesCount = 2;
        gang.levelStatusData[3].conquered = true;
        gang.levelStatusData[3].earnedMoney = 40;
        gang.bots[1].upgrades.fireRate = 2;
        gang.weaponData[4].weaponInfo.bullets = 77;
        gang.weaponData[4].weaponInfo.damageUpgrade = 1;

        Restart();
        // Fetched again so the checks read the data loaded by the new boot, not the object changed
        // before the quit.
        gang = Data.gangsData[0];
        Assert.Equal(1234, Data.Gold);
        Assert.True(Data.gangsData[1].bought);
        Assert.Equal(2, gang.winMatchesCount);
        Assert.True(gang.levelStatusData[3].conquered);
        Assert.False(gang.levelStatusData[2].conquered);
        Assert.Equal(40, gang.levelStatusData[3].earnedMoney);
        Assert.Equal(2, gang.bots[1].upgrades.fireRate);
        Assert.Equal(77, gang.weaponData[4].weaponInfo.bullets);
        Assert.Equal(1, gang.weaponData[4].weaponInfo.damageUpgrade);
    }

    [Fact]
    public void TimeAwayEarnsRevenueForItsWholeMinutes()
    {
        Data.gangsData[0].levelStatusData[3].conquered = true;
        Host.Quit();
        var formatter = new BinaryFormatter();
        SaveData save;
        using (FileStream file = File.OpenRead(SaveFile))
            save = (SaveData)formatter.Deserialize(file);
        // The last session is moved 3.5 minutes back, which earns 3 whole minutes of revenue on
        // conquered level 3 and none on the unconquered level 2.
        save.lastGameSession = save.lastGameSession.AddMinutes(-3.5);
        using (FileStream file = File.Create(SaveFile))
            formatter.Serialize(file, save);

        Play.Program.Boot();
        Assert.Equal(3 * Data.gangsData[0].levels.levels[3].revenue, Data.gangsData[0].levelStatusData[3].earnedMoney);
        Assert.Equal(0, Data.gangsData[0].levelStatusData[2].earnedMoney);
    }

    [Fact]
    public void UnreadableSaveStartsFromDefaults()
    {
        Data.Gold = 9999;
        Host.Quit();
        // The save is replaced with text BinaryFormatter cannot read; the boot must fall back to
        // 500 gold, the first gang owned and 200 bullets, not 9999.
        File.WriteAllText(SaveFile, "not a save");
        Play.Program.Boot();
        Assert.Equal(500, Data.Gold);
        Assert.True(Data.gangsData[0].bought);
        Assert.Equal(200, Data.gangsData[0].weaponData[0].weaponInfo.bullets);
    }

    [Fact]
    public void StoredDateTimeComesBackFromTheFile()
    {
        // The extra ticks check that precision below a second survives the round trip.
        DateTime moment = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Local).AddTicks(89);
        PlayerPrefsEx.SetDateTime("moment", moment);
        PlayerPrefsEx.SetBool("flag", true);
        // Booting again makes the values come back from the stored file.
        Play.Program.Boot();
        DateTime back = PlayerPrefsEx.GetDateTime("moment", DateTime.MinValue);
        Assert.Equal(moment.Ticks, back.Ticks);
        Assert.Equal(moment.Kind, back.Kind);
        Assert.True(PlayerPrefsEx.GetBool("flag", false));
        // A key never set returns the given default.
        Assert.Equal(DateTime.MaxValue, PlayerPrefsEx.GetDateTime("missing", DateTime.MaxValue));
    }
}
