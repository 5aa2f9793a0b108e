/*
 * Inspector-editable asset holding starting gold, debug gold and the gold paid for a reward video.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Game Balance Data", menuName = "Data/Balance data", order = 3)]
public class GameBalanceData : ScriptableObject
{
    public int goldAtStart;
    public int goldForDebugVersion;
    public int goldForRewardVideo = 100;
}
