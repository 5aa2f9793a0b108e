/*
 * Walks the menu scene from a fresh save with 500 gold: the start screen, buying and choosing
 * gangs, territory revenue, the ammo shop, the training camp, the sudden outbreak offer, the ad
 * indicator, level loading and sound routing. Each test clicks through the screens by scene path,
 * then checks the game data, the texts shown and the host log. Several restart or re-boot the game
 * to confirm that purchases have reached the save file.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartScreenOpensTheGangsAndTheStorePages()
    {
        Assert.True(Shown("Canvas/startButton"));
        Assert.Equal("500", TextAt("Canvas/moneyGameObj/GoldText"));
        // Each social button is checked through the 'open url' line it leaves in the log.
        Click("Canvas/socialButtons/FreeGames");
        Click("Canvas/socialButtons/RateUs");
        Assert.Contains("open url market://search?q=pub:Studio+Alpha", log.ToString());
        Assert.Contains("open url market://details?id=com.studioalpha.zombiegangs", log.ToString());

        Click("Canvas/startButton");
        Assert.True(Shown("Canvas/chooseGangScreen"));
        Assert.False(Shown("Canvas/startButton"));
    }

    [Fact]
    public void GangsAreChosenAndBoughtWithGold()
    {
        Click("Canvas/startButton");
        Assert.Equal("Street Kings", TextAt(Gang1 + "/gangName"));
        Assert.Equal("1000", TextAt(Gang2 + "/buyGangButton/moneyPriceText"));
        // The second gang costs 1000, so at 500 gold neither its buy nor its choose button works.
        Assert.False(Pressable(Gang2 + "/buyGangButton"));
        Assert.False(Pressable(Gang2 + "/chooseGangButton"));

        Click(Gang1 + "/chooseGangButton");
        Assert.True(Shown("Canvas/chooseGangMenuScreenGameObj"));
        Assert.Same(Data.gangsData[0].chooseArmyIcon, Get<Image>("Canvas/chooseGangMenuScreenGameObj/chooseArmyImage").overrideSprite);
        Assert.Same(Data.gangsData[0].chooseLevelIcon, Get<Image>("Canvas/chooseGangMenuScreenGameObj/chooseLevelImage").overrideSprite);

        // With 1500 gold the 1000 gang is affordable, leaving 500.
        Data.Gold = 1500;
        Click("Canvas/topMenuContainer/backButton");
        Click(Gang2 + "/buyGangButton");
        Assert.Equal(500, Data.Gold);
        Assert.True(Pressable(Gang2 + "/chooseGangButton"));
        Assert.False(Shown(Gang2 + "/buyGangButton"));
        Assert.Equal("500", TextAt("Canvas/moneyGameObj/GoldText"));

        // The purchase is read back from the save after a restart.
        Restart();
        Assert.True(Data.gangsData[1].bought);
    }

    [Fact]
    public void TerritoriesEarnRevenueThatIsCollectedIntoGold()
    {
        OpenChooseMenu();
        // Territory 1 is marked conquered before the map opens, so it shows as owned.
        Data.currentGang.levelStatusData[0].conquered = true;
        Click("Canvas/chooseGangMenuScreenGameObj/chooseToGoToMapScreenButton");
        Assert.True(Shown(Map + "1/yourTerritoryButton"));
        Assert.False(Shown(Map + "1/zombieTerritroyButton"));
        Assert.Equal("5", TextAt(Map + "1/revenueAmount/revenueText"));
        Assert.False(Shown(Map + "2/yourTerritoryButton"));

        // Revenue builds over time: after 6 s the fill image is part way, and by 11 s the
        // territory holds its 5 gold.
        Host.Wait(6);
        Assert.Contains("fill   " + Map + "1/yourTerritoryImage: 0.", Host.Show());
        Host.Wait(5);
        Assert.Equal("5", TextAt(Map + "1/moneyText"));

        // Collecting moves those 5 into gold, 500 to 505, resets the territory's earnings and
        // plays the coin sound.
        Click(Map + "1/yourTerritoryButton");
        Assert.Equal(505, Data.Gold);
        Assert.Equal(0, Data.currentGang.levelStatusData[0].earnedMoney);
        Assert.Contains("sound coins", log.ToString());
        // The territory image grows to 1.5 times its size about 0.3 s after collecting and is back
        // to 1 by 0.7 s.
        Host.Wait(0.3f);
        Assert.Equal(1.5f, Host.Find(Map + "1/yourTerritoryImage").transform.localScale.x, 2);
        Host.Wait(0.4f);
        Assert.Equal(1f, Host.Find(Map + "1/yourTerritoryImage").transform.localScale.x, 2);

        // Nothing earned: nothing happens.
        Click(Map + "1/yourTerritoryButton");
        Assert.Equal(505, Data.Gold);

        // Territory 3 maps to levels[2]: map numbers start at 1, the level list at 0.
        Click(Map + "3/zombieTerritroyButton");
        Assert.True(Shown("Canvas/chooseArmyScreen"));
        Assert.Same(Data.currentGang.levels.levels[2], Object.FindObjectOfType<MenuController>().levelToLoad);
        // Each back press goes up one screen: army, then map, then the choose menu.
        Click("Canvas/topMenuContainer/backButton");
        Assert.True(Shown("Canvas/chooseLevelScreen"));
        Click("Canvas/topMenuContainer/backButton");
        Assert.True(Shown("Canvas/chooseGangMenuScreenGameObj"));
    }

    [Fact]
    public void AmmoIsBoughtWhileGoldLasts()
    {
        OpenLevel(1);
        // The ammo screen lists five weapons, counted from the weaponName lines of the screen
        // dump.
        Assert.Equal(5, Host.Show().Split('\n').Count(l => l.Contains("/weaponName: ")));
        Assert.Equal("Ammo: 200", TextAt(AmmoRow + "/ammoCountText"));

        // One purchase costs 20 gold and adds 20 bullets, and the new count is saved at once.
        Click(AmmoRow + "/buyAmmoButton");
        Assert.Equal(480, Data.Gold);
        Assert.Equal(220, Data.currentGang.weaponData[0].weaponInfo.bullets);
        Assert.Equal("Ammo: 220", TextAt(AmmoRow + "/ammoCountText"));
        Assert.True(File.Exists(SaveFile));

        // At 25 gold one more purchase leaves 5, below the 20 price, so the button turns off, and
        // so does the fifth weapon's.
        Data.Gold = 25;
        Click(AmmoRow + "/buyAmmoButton");
        Assert.Equal(5, Data.Gold);
        Assert.False(Pressable(AmmoRow + "/buyAmmoButton"));
        Assert.False(Pressable(AmmoRow + "#5/buyAmmoButton"));
    }

    [Fact]
    public void TrainingCampUpgradesUnitsAndBuysThem()
    {
        OpenChooseMenu();
        Click("Canvas/chooseGangMenuScreenGameObj/chooseToGoTrainingRoom");
        string player = Camp + "PlayerUpgrade(Clone)/", gunner = Camp + "UnitUpgrade(Clone)/";
        Assert.Equal("Boss", TextAt(player + "unitName"));
        Assert.Equal("10%", TextAt(player + "characteristicksRef/damageParameterText"));
        Assert.Equal("10 sec", TextAt(gunner + "characteristicksRef/fireRateParameterText"));
        Assert.Equal("120", TextAt(gunner + "characteristicksRef/damageCostText"));

        // The three gunner upgrades cost 120, 100 and 150, leaving 130; the damage upgrade's next
        // price is 180.
        Click(gunner + "characteristicksRef/damageParameterBuyButton");
        Click(gunner + "characteristicksRef/hpParameterBuyButton");
        Click(gunner + "characteristicksRef/fireRateParameterBuyButton");
        Assert.Equal(500 - 120 - 100 - 150, Data.Gold);
        Assert.Equal("7", TextAt(gunner + "characteristicksRef/damageParameterText"));
        Assert.Equal("120", TextAt(gunner + "characteristicksRef/hpParameterText"));
        Assert.Equal("15 sec", TextAt(gunner + "characteristicksRef/fireRateParameterText"));
        Assert.Equal("180", TextAt(gunner + "characteristicksRef/damageCostText"));
        // With 130 gold left, neither the damage nor the health upgrade can be bought.
        Assert.False(Pressable(gunner + "characteristicksRef/damageParameterBuyButton"));
        Assert.False(Pressable(gunner + "characteristicksRef/hpParameterBuyButton"));

        // Units owned on a fresh profile stay owned after a restart; one not owned shows its price.
        Restart();
        // The third unit comes owned on a fresh profile, so it is marked unowned to test buying
        // it.
        Assert.True(Data.gangsData[0].bots[2].bought);
        Data.gangsData[0].bots[2].bought = false;
        Data.Gold = 1000;
        OpenChooseMenu();
        Click("Canvas/chooseGangMenuScreenGameObj/chooseToGoTrainingRoom");
        string rocketeer = Camp + "UnitUpgrade(Clone)#2/";
        Assert.False(Shown(rocketeer + "characteristicksRef"));
        Assert.Equal("800", TextAt(rocketeer + "buyUnitGameobject/buyUnitText"));
        // Buying it for 800 out of 1000 leaves 200 and shows its upgrade panel.
        Click(rocketeer + "buyUnitGameobject/buyUnitButton");
        Assert.Equal(200, Data.Gold);
        Assert.True(Data.currentGang.bots[2].bought);
        Assert.True(Shown(rocketeer + "characteristicksRef"));
        // The spent gold is in the save at once, as if the game were killed now.
        Play.Program.Boot();
        Assert.Equal(200, Data.Gold);
        Assert.True(Data.gangsData[0].bots[2].bought);
    }

    [Fact]
    public void WeaponUpgradePriceGrowsByItsStep()
    {
        OpenChooseMenu();
        Click("Canvas/chooseGangMenuScreenGameObj/chooseToGoTrainingRoom");
        string pistol = Camp + "UpgradeWeaponElement(Clone)/";
        // 500 minus 50 leaves 450, and the next price rises by 100 to 150.
        Assert.Equal("50", TextAt(pistol + "upgradeDamageButton/upgradePriceText"));
        Click(pistol + "upgradeDamageButton");
        Assert.Equal(450, Data.Gold);
        Assert.Equal("8", TextAt(pistol + "currentDamage"));
        Assert.Equal("150", TextAt(pistol + "upgradeDamageButton/upgradePriceText"));
    }

    [Fact]
    public void SuddenOutbreakCountsDownRerollsAndSendsToAmmo()
    {
        OpenChooseMenu();
        var outbreak = Object.FindObjectOfType<SuddenOutbreak>();
        string reward = TextAt("Canvas/chooseGangMenuScreenGameObj/suddenOutbreakButton/rewardText");
        // The offered reward is one of three amounts.
        Assert.Contains(reward, new[] { "400", "600", "800" });
        float first = outbreak.residualTime;
        Host.Wait(3);
        // residualTime drops by exactly the time waited.
        Assert.Equal(first - 3, outbreak.residualTime);
        // 64 s in, the countdown is still running with time left, so it has started over instead
        // of stopping at zero.
        Host.Wait(61);
        Assert.True(outbreak.residualTime > 0);
        Assert.NotEqual("00:00", TextAt("Canvas/chooseGangMenuScreenGameObj/suddenOutbreakButton/timerText"));

        // Choosing the outbreak turns on outbreak mode, picks a level from the current gang's
        // list, takes the shown reward and goes straight to the army screen.
        Click("Canvas/chooseGangMenuScreenGameObj/suddenOutbreakButton");
        Assert.True(Data.suddenOutbreakMode);
        Assert.Contains(Data.levelToLoad, Data.currentGang.levels.levels);
        Assert.Equal(int.Parse(TextAt("Canvas/chooseGangMenuScreenGameObj/suddenOutbreakButton/rewardText")), Data.rewardForSuddenOutbreak);
        Assert.True(Shown("Canvas/chooseArmyScreen"));
        Assert.True(Shown("Canvas/startLevelButton"));
    }

    [Fact]
    public void AdIndicatorFollowsTheRewardedAdFlag()
    {
        const string indicator = "Canvas/topMenuContainer/earnButton/adIndicator";
        Click("Canvas/startButton");
        Assert.True(Shown("Canvas/topMenuContainer/earnButton"));
        Assert.False(Get<Image>(indicator).enabled);
        // The flag is on for one frame only; the indicator must have read it during that frame,
        // and it stays enabled because no frame runs after the flag is cleared.
        GMHZ_Show.IncentivizedAvailable = true;
        Host.Frame();
        GMHZ_Show.IncentivizedAvailable = false;
        Assert.True(Get<Image>(indicator).enabled);
    }

    [Fact]
    public void StartLevelLoadsTheChosenLevel()
    {
        StartBattle(3);
        // Territory 3 loads the level whose levelNum is 2.
        Assert.Equal(2, Data.levelToLoad.levelNum);
        Assert.Equal("Zombie horde 3", TextAt("Canvas/gameUICanvas/opponentName"));
    }

    [Fact]
    public void SecondSoundPlaysOnTheSecondSource()
    {
        // Two sounds started back to back: the second is routed to source2.
        AudioManager.instance.PlaySound("coins");
        AudioManager.instance.PlaySound("scream1");
        Assert.True(AudioManager.instance.source2.isPlaying);
        Assert.Contains("sound scream1 (source2)", log.ToString());
    }
}
