/*
 * Weapon definition asset. weaponInfo holds the changing progress (upgrade count and bullets) that
 * SaveDataContainer saves, loads and resets, while the other fields are fixed inspector stats used
 * for pricing and damage.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Weapon Data", menuName = "Data/Weapon data", order = 3)]
public class WeaponData : ScriptableObject
{
	[System.Serializable]
	public class WeaponSaveData
	{
		[Tooltip("Сколько апгрейдов сделано")] 
		public int damageUpgrade;

		[Tooltip("Количество пуль")] 
		public int bullets = 1;
	}

    [Header("General")]
	[Tooltip("Тип оружия")]
    public WeaponType type;

	[Tooltip("Имя оружия")]
    public string weaponName;

	[Tooltip("Картинка оружия")]
	public Sprite avatar;

	public WeaponSaveData weaponInfo;

    [Header("Stats")]
	[Tooltip("Базовый урон который наносит оружие в ХП")]
    public float baseDamage = 1f;
	[Tooltip("Стоимость комплекта пуль")]
    public int bulletComplectPrice = 20;
	[Tooltip("Количество пулек в комплекте")]
    public int bulletComplectCount = 20;
	[Tooltip("Базовая стоимость апгрейда")]
    public int baseUpradePrice = 50;
	[Tooltip("После каждого апгрейда прибавлять к стоимости это значение")]
    public int stepUpgradePrice = 100;
	[Tooltip("После каждого апгрейда прибавлять к стоимости это значение")]
    public int increaseDamagePerOneUpgrade = 3;

    /// <summary>
    /// Grows by stepUpgradePrice per upgrade, e.g. base 50, step 100 and 3 upgrades gives 350.
    /// </summary>
    public int GetPrice()
    {
        return baseUpradePrice + stepUpgradePrice * weaponInfo.damageUpgrade;
    }

    public float GetDamage()
    {
        // Damage grows linearly with the upgrade count. Example: baseDamage 1, 3 per upgrade and 2
        // upgrades give 7.
        return baseDamage + weaponInfo.damageUpgrade * increaseDamagePerOneUpgrade;
    }
}
