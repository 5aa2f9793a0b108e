/*
 * Asset describing one gang: its icons, type, bots, weapons, levels, per-level progress and
 * purchase price.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Gang Data", menuName = "Data/Gang data", order = 1)]
public class GangData : ScriptableObject
{
    public string gangName;
    public Sprite gangIcon;
    public Sprite chooseLevelIcon;
    public Sprite chooseArmyIcon;
    public GangType gangType;
    public UpgradeGameData.BotUnit[] bots;
    public LevelData levels;
    public WeaponData[] weaponData;
    /// <summary>
    /// Entry i holds the progress for levels.levels[i], and AddRevenue relies on this pairing.
    /// </summary>
    public LevelStatusData[] levelStatusData;
    [Header("Price Settings")]
    public bool bought = false;
    public int price;
    [Space]
    public int winMatchesCount;

}
