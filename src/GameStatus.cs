/// <summary>
/// Whether the battle runs or is paused; GameManager sets it with the time scale.
/// </summary>
public enum GameStatus
{
    Play,
    Pause,
}
