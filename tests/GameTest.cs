/*
 * Base for every test class: it boots the game in-process with its own save folder, sends host
 * output to a log, and offers helpers that click, find and read scene objects by path. The
 * constructor must run before any helper, because it points the save path and debug flag at the
 * environment and then calls Program.Boot; Dispose fails the test if the host recorded any
 * exception. Parallel runs are off because the environment variables, Host and
 * GameDataContainer.instance are shared by the whole process. Navigation helpers chain:
 * StartBattle calls OpenLevel, which calls OpenChooseMenu, each by clicking buttons.
 */
using System;
using System.IO;
using System.Linq;
using Play;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as play does, with a save folder of its own, and drives it through the host.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const string Gang1 = "Canvas/chooseGangScreen/gangContainer/GangElement(Clone)";
    /// <summary>
    /// The '#2' suffix names the second object found under the same path, here the second gang.
    /// </summary>
    protected const string Gang2 = Gang1 + "#2";
    protected const string Map = "Canvas/chooseLevelScreen/levelContainer/Territory";
    protected const string AmmoRow = "Canvas/chooseArmyScreen/buyAmmoElementContainer/BuyAmmoElement(Clone)";
    protected const string Camp = "Canvas/trainArmyScreen/upgradeContainer/";

    /// <summary>
    /// A new folder for each test instance, so no test reads another's save.
    /// </summary>
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "gangs-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();

    protected GameTest(bool debugBuild = false)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);
        Environment.SetEnvironmentVariable("DEBUG_BUILD", debugBuild ? "1" : null);
        Host.Out = log;
        // A fixed seed makes Unity's random rolls repeat across runs.
        UnityEngine.Random.InitState(7);
        Program.Boot();
    }

    public void Dispose()
    {
        // The debug flag is process-wide, so it is cleared for the next test; the save path is set
        // again by each constructor.
        Environment.SetEnvironmentVariable("DEBUG_BUILD", null);
        Assert.Empty(Host.Exceptions);
    }

    protected static GameDataContainer Data
    {
        get { return GameDataContainer.instance; }
    }

    protected string SaveFile
    {
        get { return Path.Combine(saveDir, "blockyZombiesData.dat"); }
    }

    /// <summary>
    /// Quits as the player would, then starts the game again on the same save.
    /// </summary>
    protected static void Restart()
    {
        Host.Quit();
        // Boots again with the same PERSISTENT_DATA_PATH, so the game reloads this test's save.
        Program.Boot();
    }

    protected static void Click(string path)
    {
        // Host.Click must echo 'clicked' and the path; any other reply fails the test.
        Assert.Equal("clicked " + path, Host.Click(path));
    }

    protected static T Get<T>(string path)
    {
        return Host.Find(path).GetComponent<T>();
    }

    protected static string TextAt(string path)
    {
        return Get<Text>(path).text;
    }

    protected static bool Shown(string path)
    {
        GameObject go = Host.Find(path);
        // A missing object counts as hidden, and activeInHierarchy also hides a child whose parent
        // is off.
        return go != null && go.activeInHierarchy;
    }

    protected static bool Pressable(string path)
    {
        return Shown(path) && Get<Button>(path).interactable;
    }

    protected static void OpenChooseMenu()
    {
        Click("Canvas/startButton");
        Click(Gang1 + "/chooseGangButton");
    }

    protected static void OpenLevel(int territory)
    {
        OpenChooseMenu();
        Click("Canvas/chooseGangMenuScreenGameObj/chooseToGoToMapScreenButton");
        Click(Map + territory + "/zombieTerritroyButton");
    }

    protected static void StartBattle(int territory = 1)
    {
        OpenLevel(territory);
        Click("Canvas/startLevelButton");
        Assert.Equal("Level" + territory, Host.ActiveScene);
    }

    protected static BotCharacter[] Bots(Bot leader)
    {
        // Only bots under ObjectPoolManager are searched, then kept when owned by the given
        // leader.
        return Host.Find("ObjectPoolManager").GetComponentsInChildren<BotCharacter>().Where(b => b.whoOwnsTheBot == leader).ToArray();
    }
}
