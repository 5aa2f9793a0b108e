/*
 * Plays whole battles through the menus and checks what the player sees and keeps: the leaders and
 * scene layout at start, pooled bots that fight, die and come back, paying and saving on a win,
 * the slow-motion loss and the pause menu. BattleTests starts each battle itself, because some
 * cases change the gang data first; CheatTests boots with the debug flag so the cheat buttons
 * exist. Results are read from the game data, the host's screen dump and the log the host writes
 * to.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    const string Win = "Canvas/winScreen/panel", Lose = "Canvas/loseScreen/panel", Pause = "Canvas/pauseScreen/panel";

    static PlayerController Player
    {
        get { return Get<PlayerController>("Player"); }
    }

    static Bot Boss
    {
        get { return Get<Bot>("ZombieBoss"); }
    }

    [Fact]
    public void LevelStartsWithFullLeadersAndTheSwap()
    {
        StartBattle(1);
        Assert.Equal("Zombie horde 1", TextAt("Canvas/gameUICanvas/opponentName"));
        Assert.Contains("slider Canvas/gameUICanvas/teamALeaderHealthSlider: 1", Host.Show());
        Assert.Contains("slider Canvas/gameUICanvas/teamBLeaderHealthSlider: 1", Host.Show());
        // The player leader starts with the health of the gang's first bot.
        Assert.Equal(Data.currentGang.bots[0].GetHealth(), Player.Health);
        // In level 1 the swap object stays away from its target; level 2 puts it on swapTransform,
        // turned to 90 degrees about y.
        Assert.NotEqual(Host.Find("swapTransform").transform.position, Host.Find("swapObject").transform.position);
        Assert.False(Shown("Canvas/GameCheats/getGoldButton"));

        // Leaves through the pause menu to reach the menu scene again before starting level 2.
        Click("Canvas/gameUICanvas/pauseButton");
        Click("Canvas/pauseScreen/panel/menuButton");
        StartBattle(2);
        Assert.Equal(Host.Find("swapTransform").transform.position, Host.Find("swapObject").transform.position);
        Assert.Equal(90f, Host.Find("swapObject").transform.eulerAngles.y);
    }

    [Fact]
    public void SpawnedBotsFightDieScreamAndComeBack()
    {
        // One health upgrade on the gang's second bot, which the gunner shows below as 120 max
        // health.
        Data.gangsData[0].bots[1].upgrades.health = 1;
        StartBattle(2);
        // Leaders who hold out, so the battle goes on.
        Player.Health = Boss.Health = 1e6f;
        Host.Wait(3.5f);
        BotCharacter gunner = Bots(Player).Single();
        BotCharacter zombie = Bots(Boss).Single();
        Assert.Equal(120, gunner.maxHealth);
        Assert.Equal(60, zombie.maxHealth);
        Assert.Equal(0.85f, zombie.currentWeapon.shootTime, 3);
        Vector3 spawn = gunner.transform.position;
        Host.Wait(2);
        Assert.NotEqual(spawn, gunner.transform.position);

        // Polls up to 30 s of game time for a damage popup, copying each screen dump into the log
        // so the check after the loop can see it.
        for (int i = 0; i < 30 && !log.ToString().Contains("text3d"); i++)
        {
            Host.Wait(1);
            log.Write(Host.Show());
        }
        Assert.Contains("text3d ObjectPoolManager/Popup(Clone)", log.ToString());

        zombie.GetHit(gunner, 1000);
        Assert.Contains("sound scream", log.ToString());
        // 5.1 s after its death the zombie is switched off and out of the team, while the pool
        // keeps the object.
        Host.Wait(5.1f);
        Assert.False(zombie.gameObject.activeSelf);
        Assert.DoesNotContain(zombie, Get<TeamController>("TeamController").teamB.members);
        // Waits up to 30 s for the spawner to hand the same pooled object back, alive again with
        // its death flag cleared.
        for (int i = 0; i < 30 && !zombie.gameObject.activeSelf; i++)
            Host.Wait(1);
        Assert.True(zombie.gameObject.activeSelf);
        Assert.False(zombie.DeathFlag);
        Host.Wait(2);
        Assert.NotEqual(Host.Find("ZombieSpawner").transform.position, zombie.transform.position);
        // Records the point set the zombie is on and waits for it to move on to another.
        int shelter = zombie.CurrentPointSetIndex;
        for (int i = 0; i < 20 && zombie.CurrentPointSetIndex == shelter; i++)
            Host.Wait(1);
        Assert.NotEqual(shelter, zombie.CurrentPointSetIndex);

        // With the zombies gone, the gunners live until their retreat timer (30 s) runs out.
        Get<BotController>("ZombieSpawner").maxBots = 0;
        foreach (BotCharacter bot in Bots(Boss))
            bot.GetHit(gunner, 1000);
        // 35 s covers the 30 s retreat timer with room to spare.
        Host.Wait(35);
        Assert.Contains("BotCharacter: I'm off", log.ToString());
    }

    [Fact]
    public void WinningPaysConquersAndReturnsToTheChooseMenu()
    {
        // Level 2 pays 150, so the 500 starting gold becomes 650.
        StartBattle(2);
        Boss.GetHit(Player, 1000);
        Assert.Contains("ad: no ad was shown", log.ToString());
        // The win stops time and writes the save before any button is pressed.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(File.Exists(SaveFile));
        Assert.Equal(650, Data.Gold);
        Assert.True(Shown(Win));
        Assert.Equal("150", TextAt(Win + "/rewardText"));
        // Territory 2 is index 1 in levelStatusData, and this is the gang's first win.
        Assert.True(Data.currentGang.levelStatusData[1].conquered);
        Assert.Equal(1, Data.currentGang.winMatchesCount);

        Click(Win + "/nextButton");
        Assert.Equal("menu", Host.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("Canvas/chooseGangMenuScreenGameObj"));
        Click("Canvas/chooseGangMenuScreenGameObj/chooseToGoToMapScreenButton");
        Assert.Equal("650", TextAt("Canvas/moneyGameObj/GoldText"));
        Assert.True(Shown(Map + "2/yourTerritoryButton"));
        // After a restart the conquest and the gold must come back from the save file.
        Restart();
        Assert.True(Data.gangsData[0].levelStatusData[1].conquered);
        Assert.Equal(650, Data.Gold);
    }

    [Fact]
    public void EveryOddWinPastTwoAsksToRate()
    {
        // Starting from two wins, this win makes three, the first odd count past two.
        Data.gangsData[0].winMatchesCount = 2;
        StartBattle(1);
        Boss.GetHit(Player, 1000);
        Click(Win + "/nextButton");
        Assert.Contains("rate us:", log.ToString());
        Assert.Equal("menu", Host.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OutbreakWinPaysTheOutbreakReward()
    {
        OpenChooseMenu();
        Click("Canvas/chooseGangMenuScreenGameObj/suddenOutbreakButton");
        // Read after the outbreak button, which sets this value, and before the win that pays it.
        int reward = Data.rewardForSuddenOutbreak;
        Click("Canvas/startLevelButton");
        Boss.GetHit(Player, 1000);
        Assert.Equal(reward.ToString(), TextAt(Win + "/rewardText"));
        // The win pays the outbreak reward in place of the level's own, on top of the 500 starting
        // gold.
        Assert.Equal(500 + reward, Data.Gold);
    }

    [Fact]
    public void LosingSlowsTimeMovesTheCameraAndOffersRestartOrMenu()
    {
        StartBattle(1);
        Transform pivot = Host.Find("Player/cameraPivot").transform;
        // The leader's death halves time and hides the game UI at once; the lose panel waits about
        // 3 s, while the camera pivot rises.
        Player.GetHit(Boss, 10000);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(Shown("Canvas/gameUICanvas"));
        Host.Wait(1);
        Assert.True(pivot.localPosition.y > 3.5f);
        Assert.False(Shown(Lose));
        Host.Wait(2.1f);
        Assert.True(Shown(Lose));
        Assert.Equal(0f, Time.timeScale);
        // A loss still pays 20, taking 500 to 520; the second loss below makes it 540.
        Assert.Equal(520, Data.Gold);
        // The canvas is back on, and its sliders still hide their fill near zero.
        Boss.Health = 0.01f * Boss.maxHealth;
        Assert.False(Shown("Canvas/gameUICanvas/teamBLeaderHealthSlider/Fill Area"));

        Click(Lose + "/restartButton");
        Assert.Equal("Level1", Host.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown(Lose));
        // The restarted level is lost again to reach the menu button on the new lose panel.
        Player.GetHit(Boss, 10000);
        Host.Wait(3.1f);
        Click(Lose + "/menuButton");
        Assert.Equal("menu", Host.ActiveScene);
        Assert.Equal(540, Data.Gold);
    }

    [Fact]
    public void PauseStopsTimeAndSaves()
    {
        StartBattle(1);
        Click("Canvas/gameUICanvas/pauseButton");
        Assert.True(Shown(Pause));
        Assert.Equal(0f, Time.timeScale);
        // Pausing writes the save as well as stopping time.
        Assert.True(File.Exists(SaveFile));
        Click(Pause + "/resumeButton");
        Assert.False(Shown(Pause));
        Assert.Equal(1f, Time.timeScale);

        Click("Canvas/gameUICanvas/pauseButton");
        Click(Pause + "/restartButton");
        Assert.Equal("Level1", Host.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown(Pause));
        // Restarting from pause keeps the cheat buttons hidden outside a debug build.
        Assert.False(Shown("Canvas/GameCheats/getGoldButton"));
    }
}

public class CheatTests : GameTest
{
    /// <summary>
    /// Boots with DEBUG_BUILD set to 1, which is what makes the GameCheats buttons appear.
    /// </summary>
    public CheatTests() : base(debugBuild: true)
    {
    }

    [Fact]
    public void DebugBuildCheatsGiveGoldRefillHealthAndClearData()
    {
        StartBattle(1);
        int gold = Data.Gold;
        Click("Canvas/GameCheats/getGoldButton");
        Assert.Equal(gold + 10000, Data.Gold);

        PlayerController player = Get<PlayerController>("Player");
        player.GetHit(Get<Bot>("ZombieBoss"), 50);
        Click("Canvas/GameCheats/refillHealth");
        Assert.Equal(player.maxHealth, player.Health);

        // A save is written first so that clearing has a file to delete.
        Data.saveData.Save();
        Click("Canvas/GameCheats/clearAllData");
        Assert.False(File.Exists(SaveFile));
    }
}
