/// <summary>
/// left = -1 right = 1, so a direction can be added to a point set index; End means back into
/// the shelter.
/// </summary>
public enum DirectionInfo
{
    Left = -1,
    Right = 1,
    End,
}
