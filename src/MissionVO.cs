/// <summary>
/// A mission: advanced by incrementMission on its trigger, completed at its goal.
/// </summary>
public class MissionVO {
	
	public string id;
	public string type;
	public string trigger;
	public int reward;
	public string description;
	public int goal;
	public int advancement;
	public string pic;
	/// <summary>
	/// MissionMaster.resetAll puts achievement-type missions back to achievement and all others to
	/// active.
	/// </summary>
	public MissionStatus missionStatus = MissionStatus.active;
	
	public MissionVO(string type, string trigger, int reward, string description, int goal, int advancement) {
		this.type = type;
		this.trigger = trigger;
		this.reward = reward;
		this.description = description;
		this.goal = goal;
		this.advancement = advancement;
	}
	
	/// <summary>
	/// Writes, for example, [id=allBought,advancement=1,missionStatus=2] for a completed mission.
	/// MissionMaster.save joins these strings and load parses them back with that exact pattern, so
	/// changing the layout stops saved progress from loading.
	/// </summary>
	public virtual string serialize() {
		return "[" +
			"id=" + id + "," +
			"advancement=" + advancement + "," +
			"missionStatus=" + (int)missionStatus +
			"]";
	}
}
