/*
 * Asset listing a gang's levels, each with its reward, opponent, difficulty and revenue settings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Level Data", menuName = "Data/Level data")]
public class LevelData : ScriptableObject
{
    [System.Serializable]
    public class LevelInfo
    {
        public int levelNum;

        public string name;
        public bool swapLevel;

        public int difficult;
        
        public int reward;
        public string opponentName;
        public int rewardLose;

        /// <summary>
        /// AddRevenue adds this amount, or this amount times the elapsed minutes, to the matching
        /// level's earnedMoney while the level is conquered.
        /// </summary>
        public int revenue;
        public float timeToGetReward;
        [Header("Level Difficult Settings")]
        public int bossHealth;
        public float botSpawnTime;
    }

    [System.Serializable]
    public class LevelSaveInfo
    {
        public bool opened;
    }

    public LevelInfo[] levels;
}
