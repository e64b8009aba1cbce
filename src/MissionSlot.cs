using UnityEngine;

/// <summary>
/// Ties a mission to its display: shows its progress and whether it is completed.
/// </summary>
public class MissionSlot : MonoBehaviour {
	
	public string title;
	public MissionVO mission;
	public string progress;
	public bool completed;
	
	public void startAchievement() {
		progress = mission.advancement + "/" + mission.goal;
		completed = mission.missionStatus == MissionStatus.completed;
	}
}
