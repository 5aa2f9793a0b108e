// The data assets that the Unity editor would hold, in their plainest form: balance, two gangs
// with ten levels, five weapons and their units each, the zombie gang, blank placeholder
// sprites and the sound clips. A new set is made for each run of the game.
using UnityEngine;

namespace Play
{
    public class GameAssets
    {
        /// <summary>
        /// LevelCount sizes both per-gang level arrays. MenuScene also uses it for the number of
        /// territories and for levelsPerScreen.
        /// </summary>
        public const int LevelCount = 10;

        /// <summary>
        /// Field initializers run for each new GameAssets, so each instance gets its own
        /// ScriptableObject instances and clips.
        /// </summary>
        public readonly TextData textData = ScriptableObject.CreateInstance<TextData>();
        public readonly GameBalanceData balance = ScriptableObject.CreateInstance<GameBalanceData>();
        public readonly GangData[] gangs;
        public readonly GangData zombieGang;
        /// <summary>
        /// AudioClip.Create takes the name, the sample count, the channels, the frequency and the
        /// stream flag. At 44100 Hz, "coins" lasts 22050 / 44100 = 0.5 s and each scream lasts 1 s,
        /// all mono and not streamed.
        /// </summary>
        public readonly AudioClip[] clips =
        {
            AudioClip.Create("coins", 22050, 1, 44100, false),
            AudioClip.Create("scream1", 44100, 1, 44100, false),
            AudioClip.Create("scream2", 44100, 1, 44100, false),
            AudioClip.Create("scream3", 44100, 1, 44100, false),
        };

        public GameAssets()
        {
            balance.goldAtStart = 500;
            balance.goldForDebugVersion = 10000;
            gangs = new[]
            {
                Gang("Street Kings", GangType.StreetKings, 0, "Gunner", "Rocketeer"),
                Gang("Night Riders", GangType.NightRiders, 1000, "Rider", "Blaster"),
            };
            zombieGang = ScriptableObject.CreateInstance<GangData>();
            zombieGang.gangName = "Zombies";
            zombieGang.gangType = GangType.Zombies;
            // Both zombie units are bought. Their systemNames match BattleScene's prefabs, and the
            // zombie spawner alternates between them.
            zombieGang.bots = new[] { Unit("Walker", "Zombie", 80, 5, 0, true), Unit("Brute", "ZombieBrute", 120, 8, 0, true) };
        }

        public static Sprite Blank(string name)
        {
            // The sprite carries only a name.
            return new Sprite { name = name };
        }

        static GangData Gang(string name, GangType type, int price, string gunner, string rocketeer)
        {
            GangData gang = ScriptableObject.CreateInstance<GangData>();
            gang.name = gang.gangName = name;
            gang.gangType = type;
            gang.price = price;
            gang.gangIcon = Blank(name + " icon");
            gang.chooseLevelIcon = Blank(name + " map");
            gang.chooseArmyIcon = Blank(name + " army");
            // Row 0 is the player himself; the units after it are spawned by systemName.
            gang.bots = new[]
            {
                Unit("Boss", "", 300, 10, 10, true),
                Unit(gunner, "Gunner", 100, 5, 10, true),
                Unit(rocketeer, "Bazooka", 150, 20, 0, false),
            };
            gang.bots[2].unitPrice = 800;
            gang.weaponData = new WeaponData[5];
            // The name order has to follow the WeaponType order, because row i is given the type
            // (WeaponType)i. Damage is 5 + 5 * i, running from Pistol 5 to Bazooka 25. The ammo
            // price is 20 + 10 * i, running from 20 to 60.
            string[] names = { "Pistol", "Rifle", "Shotgun", "Sniper", "Bazooka" };
            for (int i = 0; i < names.Length; i++)
            {
                WeaponData weapon = gang.weaponData[i] = ScriptableObject.CreateInstance<WeaponData>();
                weapon.type = (WeaponType)i;
                weapon.weaponName = names[i];
                weapon.avatar = Blank(names[i]);
                weapon.weaponInfo = new WeaponData.WeaponSaveData();
                weapon.baseDamage = 5 + 5 * i;
                weapon.bulletComplectPrice = 20 + 10 * i;
            }
            gang.levels = ScriptableObject.CreateInstance<LevelData>();
            gang.levels.levels = new LevelData.LevelInfo[LevelCount];
            gang.levelStatusData = new LevelStatusData[LevelCount];
            for (int i = 0; i < LevelCount; i++)
            {
                // levelNum is zero-based, while the name is one-based. For i = 0: Level1,
                // difficulty 10, reward 100, rewardLose 20, revenue 5, bossHealth 50. For i = 9:
                // Level10, 55, 550, 110, 14, 140. swapLevel is true for odd i, which is Level2,
                // Level4 and so on.
                gang.levels.levels[i] = new LevelData.LevelInfo
                {
                    levelNum = i,
                    name = "Level" + (i + 1),
                    swapLevel = i % 2 == 1,
                    difficult = 10 + 5 * i,
                    reward = 100 + 50 * i,
                    opponentName = "Zombie horde " + (i + 1),
                    rewardLose = 20 + 10 * i,
                    revenue = 5 + i,
                    timeToGetReward = 10f,
                    bossHealth = 50 + 10 * i,
                    botSpawnTime = 3f,
                };
                gang.levelStatusData[i] = new LevelStatusData();
            }
            return gang;
        }

        static UpgradeGameData.BotUnit Unit(string name, string systemName, float health, float damage, float fireRate, bool bought)
        {
            // Only the avatar, the name, the systemName, the three base stats and bought differ
            // between units. Every unit shares the same increments and upgrade costs.
            return new UpgradeGameData.BotUnit
            {
                avatar = Blank(name),
                name = name,
                systemName = systemName,
                baseHealth = health,
                baseDamage = damage,
                baseFireRate = fireRate,
                healthIncrement = 20,
                damageIncrement = 2,
                fireRateIncrement = 5,
                baseHealthUpgradeCost = 100,
                baseDamageUpgradeCost = 120,
                baseFireRateUpgradeCost = 150,
                healthCostIncrement = 50,
                damageCostIncrement = 60,
                fireRateCostIncrement = 75,
                bought = bought,
                upgrades = new UpgradeGameData.BotUnit.UpgradeLevel(),
            };
        }
    }
}
