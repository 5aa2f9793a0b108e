using UnityEngine;

[System.Serializable]
public class Timer {

	[ReadOnly]
	public float timer;
	[ReadOnly]
	public bool readyToGetGold;

	[ReadOnly]
	public LevelStatusData levelStatus;

	[ReadOnly]
	public LevelData.LevelInfo levelInfo;

	/// <summary>
	/// Gold accrues only on conquered levels. When the time passes timeToGetReward, revenue is
	/// added once and the timer restarts at zero, dropping any extra time.
	/// </summary>
	public void Update(float time)
	{
		//can earn money
		if(!levelStatus.conquered)
			return;

		timer += time;

		//check if can search gold
		if(timer > levelInfo.timeToGetReward)
		{
			timer = 0;
			levelStatus.earnedMoney += levelInfo.revenue;
		}
	}

	//0 - 1
	public float GetReadyStatusInPercents()
	{
		//currentTimer / should be timer 
		return (timer / levelInfo.timeToGetReward);
	}
}
