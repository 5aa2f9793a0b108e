/// <summary>
/// The player's leader; his health is the current gang's own row (bots[0]) with its upgrades.
/// </summary>
public class PlayerController : Bot
{
    protected override void OnEnable()
    {
        // Set before Bot.OnEnable fills Health from maxHealth.
        maxHealth = GameDataContainer.instance.currentGang.bots[0].GetHealth();
        base.OnEnable();
    }
}
