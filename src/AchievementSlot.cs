/*
 * MissionSlot subtype with an empty Start; AchievementStripe creates and registers these.
 */
using UnityEngine;

public class AchievementSlot : MissionSlot
{
	void Start() 
	{
	}
}
