using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Описывает класс, который определяет показатели команды
/// Хранит в себе также методы ддобавления солдат в отряд
/// </summary>
public class TeamController : MonoBehaviour
{
    #region SerializeVariables
    public Team teamA;

    public Team teamB;
	#endregion

    /// <summary>
    /// A requester owned by team A's leader targets team B; anything else targets team A.
    /// </summary>
    public Bot GetOpponent(Bot requester)
    {
        if (requester.whoOwnsTheBot == teamA.owner)
            return GetClosest(requester.transform.position, teamB);
        return GetClosest (requester.transform.position, teamA);
    }

	private Bot GetClosest (Vector3 requesterPos, Team team)
	{
		float min = float.MaxValue;
		Bot closest = null;
		for (var i = 0; i < team.members.Count; i++)
		{
			// Null slots count as infinitely far away, so the distance test fails first and
			// DeathFlag is never read on them.
			float distance = team.members[i] != null
				? Vector3.Distance(requesterPos, team.members[i].transform.position)
				: float.MaxValue;
			if (distance < min && !team.members[i].DeathFlag)
			{
				min = distance;
				closest = team.members[i];
			}
		}
		// Null when no living member is found.
		return closest;
	}

	/// <summary>
	/// Membership is decided by the bot's owner; duplicates are ignored.
	/// </summary>
	public void AddMember (Bot member)
	{
		if (member.whoOwnsTheBot == teamA.owner)
		{
			if(!teamA.members.Contains(member))
				teamA.members.Add(member);
		}
		else
		{
			if(!teamB.members.Contains(member))
				teamB.members.Add(member);
		}
	}

	public void RemoveMember (Bot member)
	{
		if (member.whoOwnsTheBot == teamA.owner)
		{
			if(teamA.members.Contains(member))
				teamA.members.Remove(member);
		}
		else
		{
			if(teamB.members.Contains(member))
				teamB.members.Remove(member);
		}
	}
}

/// <summary>
/// Описывает структуру команды: бот-boss + спиоск ботов
/// </summary>
[System.Serializable]
public class Team
{
	/// <summary>
	/// The leader whose health decides the match.
	/// </summary>
	public Bot owner;
	public List<Bot> members;
}
