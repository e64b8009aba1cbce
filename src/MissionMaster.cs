using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Achievements and their progress, saved in PlayerPrefs under "missions" as each one's serialize().
/// </summary>
public static class MissionMaster {
	
	public static Caller caller = new Caller();
	
	static Dictionary<string, MissionVO> achievements = new Dictionary<string, MissionVO>();
	static List<AchievementSlot> slots = new List<AchievementSlot>();
	
	/// <summary>
	/// Registers the shipped achievements, loads their progress, then says "Initialized" once the UI
	/// has started.
	/// </summary>
	public static void init() {
		new AchievementVO("Fully Equipped", "Buy every upgrade", "allBought", "achievement_allBought", 1);
		load();
		PuppetMaster.WaitToDo(() => caller.Call("Initialized"), 0, ActiveState.Generic);
	}
	
	public static void registerAchievementVO(AchievementVO vo) {
		achievements[vo.id] = vo;
	}
	
	public static MissionVO getAchievement(string title) {
		return achievements[title];
	}
	
	public static void registerAchievement(AchievementSlot slot) {
		slots.Add(slot);
	}
	
	/// <summary>
	/// Advances every unfinished mission of that trigger, completes those at their goal, and saves.
	/// </summary>
	public static void incrementMission(string trigger, int n) {
		foreach(MissionVO mission in achievements.Values) {
			if(mission.trigger == trigger && mission.missionStatus != MissionStatus.completed) {
				mission.advancement += n;
				if(mission.advancement >= mission.goal) {
					mission.missionStatus = MissionStatus.completed;
				}
			}
		}
		updateSlots();
		save();
	}
	
	public static void resetAll() {
		foreach(MissionVO mission in achievements.Values) {
			mission.advancement = 0;
			mission.missionStatus = mission.type == "achievement" ? MissionStatus.achievement : MissionStatus.active;
		}
		updateSlots();
	}
	
	static void updateSlots() {
		foreach(AchievementSlot slot in slots) {
			slot.startAchievement();
		}
	}
	
	public static void save() {
		string data = "";
		foreach(MissionVO mission in achievements.Values) {
			data += mission.serialize();
		}
		PlayerPrefs.SetString("missions", data);
	}
	
	public static void load() {
		foreach(Match m in Regex.Matches(PlayerPrefs.GetString("missions"), @"\[id=(.*?),advancement=(-?\d+),missionStatus=(\d+)\]")) {
			MissionVO mission;
			if(achievements.TryGetValue(m.Groups[1].Value, out mission)) {
				mission.advancement = int.Parse(m.Groups[2].Value);
				mission.missionStatus = (MissionStatus)int.Parse(m.Groups[3].Value);
			}
		}
	}
}
