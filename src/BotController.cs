using System.Linq;
using UnityEngine;

/// <summary>
/// The bot spawner of one side of a battle. Every botSpawnTime seconds while fewer than maxBots
/// of its bots are alive, it brings the side's next bought unit from the pool: the player side
/// takes the current gang's units (row 0 is the player himself), the other side the zombie gang.
/// </summary>
public class BotController : MonoBehaviour
{
    public TeamController teamController;
    public Bot leader;
    public bool playerBot;
    public int maxBots = 3;

    private int activeBotCount;
    private int nextUnitIndex;
    private float spawnTimer;

    void Update()
    {
        if (activeBotCount >= maxBots)
        {
            return;
        }
        spawnTimer += Time.deltaTime;
        if (spawnTimer < GameDataContainer.instance.levelToLoad.botSpawnTime)
        {
            return;
        }
        spawnTimer = 0f;

        UpgradeGameData.BotUnit[] units = playerBot
            ? GameDataContainer.instance.currentGang.bots.Skip(1).Where(unit => unit.bought).ToArray()
            : GameDataContainer.instance.zombieGang.bots.Where(unit => unit.bought).ToArray();
        if (units.Length == 0)
        {
            return;
        }
        UpgradeGameData.BotUnit unitData = units[nextUnitIndex++ % units.Length];

        BotCharacter bot = ObjectPoolManager.Instance.Acquire(unitData.systemName).GetComponent<BotCharacter>();
        bot.transform.position = transform.position;
        bot.wasBornInSpawner = this;
        bot.whoOwnsTheBot = leader;
        bot.RetreatPoint = transform.position;
        bot.DoModifications(unitData, playerBot);
        teamController.AddMember(bot);
        activeBotCount++;
    }

    public void DecreaseActiveBotCount(BotCharacter bot)
    {
        activeBotCount--;
        teamController.RemoveMember(bot);
    }
}
