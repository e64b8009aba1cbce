/*
 * Mission record for an achievement: the title doubles as the id, the status is fixed to
 * achievement, and each constructed instance registers itself with MissionMaster.
 */
using UnityEngine;

public class AchievementVO : MissionVO
{
	public string title;
	
	public AchievementVO(string title,
						 string description,
						 string trigger,
						 string pic,
						 int goal)
		:base("achievement", trigger, 0, description, goal, 0)
	{
		this.title = title;
		id = title;
		this.pic = pic;
		missionStatus = MissionStatus.achievement;
		MissionMaster.registerAchievementVO(this);
	}
	
	override public string serialize()
	{
		// Only id, advancement and the status as an integer are written, as a bracketed
		// comma-separated key=value list.
		return "[" +
			"id=" + this.id + "," +
			"advancement=" + this.advancement + "," +
			"missionStatus=" + (int)this.missionStatus +
			"]";
	}
}
