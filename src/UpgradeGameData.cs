/*
 * Inspector asset listing player and enemy bot definitions. Each BotUnit works out its stats as a
 * base value plus upgrade level times step. SaveDataContainer saves and restores the upgrade
 * levels and bought flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Upgrade Data", menuName = "Data/Upgrade data", order = 1)]
public class UpgradeGameData : ScriptableObject
{
	[System.Serializable]
    public class BotUnit
    {
        public Texture botTexture;
        public Sprite avatar;
        public string name;
        public string systemName;
        [Header("Parameter value at start")]
        public float baseHealth;
        public float baseDamage;
        public float baseFireRate;

        [Header("Parameter upgrade step")]
        public float healthIncrement;
        public float damageIncrement;
        public float fireRateIncrement;

        [Header("Parameter cost at start")]
        public int baseHealthUpgradeCost;
        public int baseDamageUpgradeCost;
        public int baseFireRateUpgradeCost;
        [Header("Parameter cost step")]
        public int healthCostIncrement;
        public int damageCostIncrement;
        public int fireRateCostIncrement;
        [Space(10)]
        public int pointCost;
        public int unitPrice;
        public bool bought;

        public UpgradeLevel upgrades;

        [System.Serializable]
        public class UpgradeLevel
        {
            public int health;
            public int damage;
            public int fireRate;
        }

        public float GetHealth()
        {
            // Example: baseHealth 100, healthIncrement 20, health level 3 gives 160.
            return baseHealth + upgrades.health * healthIncrement;
        }

        public float GetDamage()
        {
            return baseDamage + upgrades.damage * damageIncrement;
        }
        public float GetFireRate()
        {
            // The sum is divided by 100. Example: base 50, step 10, level 2 gives 70 / 100 = 0.7.
            return (baseFireRate + upgrades.fireRate * fireRateIncrement)/100f;
        }
    }

    public BotUnit[] playerUnits;
    public BotUnit[] enemyUnits;
    public string objectName = "GameData";
}
