/*
 * Progress for one level: whether it is conquered and the money it has earned.
 */
using System;

[Serializable]
public class LevelStatusData
{
    public bool conquered;
    public int earnedMoney;

    /// <summary>
    /// Returns a new object with the same values, so edits to the copy leave this one unchanged.
    /// </summary>
    public LevelStatusData GetCopy()
    {
        LevelStatusData toReturn = new LevelStatusData();
        toReturn.conquered = this.conquered;
        toReturn.earnedMoney = this.earnedMoney;
        return toReturn;
    }
}
