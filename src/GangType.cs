/// <summary>
/// One value per gang in the game data; the gang menu buys a gang by its type.
/// </summary>
public enum GangType
{
    StreetKings,
    NightRiders,
    Zombies,
}
