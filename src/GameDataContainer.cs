/*
 * Keeps one GameDataContainer alive across scene loads to hold shared game state: gold, gang and
 * level data, save data and timers. Code elsewhere reaches it through the static instance. Any
 * later copy destroys itself in Awake. Setting Gold raises GoldChanged for listeners. Each frame,
 * Update advances every timer by the frame time. The static AddRevenue methods add each conquered
 * level's revenue to that level's earned money.
 */
using System;
using UnityEngine;

public class GameDataContainer : MonoBehaviour
{
    [Header("Game Data")]
    public TextData textData;
    public GameBalanceData balanceData;
    public GangData[] gangsData;
    [ReadOnly]
    public bool firstLoadOfMenuScene;
    [ReadOnly]
    public GangData currentGang;
    public GangData zombieGang;
    public Timer[] timers;
    [Header("Sudden Outbreak Settings")]
    public bool suddenOutbreakMode;
    public int rewardForSuddenOutbreak;
    [Space(10)]
    [SerializeField] int gold = 0;
    [Space(10)]
    public SaveDataContainer saveData;
    [ReadOnly]
    public LevelData.LevelInfo levelToLoad;

    public event Action GoldChanged;

    public static GameDataContainer instance;

    bool chooseArmyFlag = false;
    public bool ChooseArmyFlag
    {
        get
        {
            return chooseArmyFlag;
        }
        set
        {
            chooseArmyFlag = value;
        }
    }

    /// <summary>
    /// Every assignment raises GoldChanged, even when the value is unchanged.
    /// </summary>
    public int Gold
    {
        get
        {
            return gold;
        }
        set
        {
            gold = value;
            if (GoldChanged != null)
                GoldChanged();
        }
    }

    void Awake()
    {
        // The first container becomes the instance, keeps itself across scenes and initialises
        // save data, so saveData must be assigned; any later container is destroyed.
        if (instance != null)
            Destroy(gameObject);
        else
        {
            instance = this;
            firstLoadOfMenuScene = true;

            DontDestroyOnLoad(gameObject);
            saveData.Init();
        }
    }

    /// <summary>
    /// Walks levels.levels by index and reads levelStatusData at the same index, so the status
    /// array must be at least as long as the levels array.
    /// </summary>
    public static void AddRevenue(GangData currentGang)
    {
        for (int i = 0; i < currentGang.levels.levels.Length; i++)
        {
            if (currentGang.levelStatusData [i].conquered)
                currentGang.levelStatusData [i].earnedMoney += currentGang.levels.levels[i].revenue;
        }
    }

    /// <summary>
    /// Adds revenue times minutes for each conquered level; for example, revenue 5 over 3 minutes
    /// adds 15 to earnedMoney.
    /// </summary>
    public static void AddRevenue(GangData currentGang, int minutes)
    {
        for (int i = 0; i < currentGang.levels.levels.Length; i++)
        {
            if (currentGang.levelStatusData [i].conquered)
                currentGang.levelStatusData [i].earnedMoney += currentGang.levels.levels [i].revenue * minutes;
        }

    }

    void Update()
    {
        // Timers advance only when the array is non-empty and its first entry is set.
        if (timers != null && timers.Length > 0 && timers[0] != null)
        {
            for (int i = 0; i < timers.Length; i++)
            {
                timers[i].Update(Time.deltaTime);
            }

        }
    }
}
