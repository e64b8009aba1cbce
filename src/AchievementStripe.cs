/*
 * Waits for MissionMaster's "Initialized" event, then builds an AchievementSlot for the
 * achievement named by title, starts it and registers it with MissionMaster.
 */
using UnityEngine;

public class AchievementStripe : MissionStripe
{
	public string title;
	
	void Start() { 
		MissionMaster.caller.Listen("Initialized", onMasterInitialized);
	}
	
	void onMasterInitialized() {
		
		slot = new AchievementSlot();
		
		slot.title = title;
		slot.mission = MissionMaster.getAchievement(title);
		slot.startAchievement();
		
		MissionMaster.registerAchievement((AchievementSlot)slot);
	}
}
