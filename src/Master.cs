/*
 * Lazy global entry point. Reading caller or stats runs start once. start sets 60 frames per
 * second and fullscreen 1280x720 with a hidden cursor, creates the Caller, and initialises
 * missions. It then loads the UI scene additively, unless the UI already exists or the call came
 * from the stub, and begins the UI.
 */
using UnityEngine;

public static class Master {
	
	public static Global global;
	
	static GameStats _stats = null;
	public static GameStats stats {
		get {
			// The check is on _caller, not _stats, so stats can still be null after start until
			// StatsCentral assigns it.
			if(_caller == null) {
				start();
			}
			return _stats;
		}
		set {
			_stats = value;
		}
	}
	
	static Caller _caller = null;
	
	public static Caller caller {
		get {
			if(_caller == null) {
				start();
			}
			return _caller;
		}
	}
	
	static bool started = false;
	
	public static void setPlatform() {
		Application.targetFrameRate = 60;

		Screen.SetResolution(1280,720,true);
		Screen.showCursor = false;
	}
	
	public  static void start(bool fromStub = false) {
		if(started) {
			return;	
		}
		started = true;
		setPlatform();
		
		_caller = new Caller();
		MissionMaster.init();
	
//******** LOAD ********
		if(!UI.exists && !fromStub) {
			Application.LoadLevelAdditive("UI");
		} else {
			// When the UI already exists or the stub loads it, the state is switched to Interface
			// directly.
			PuppetMaster.WaitToDo(()=>{}, 0, ActiveState.Generic);
			PuppetMaster.gameState = ActiveState.Interface;
		}
		UI.begin();
	}
	
	/// <summary>
	/// Resets both stats and missions, then saves both.
	/// </summary>
	public static void resetSave() {
		StatsCentral.reset();
		MissionMaster.resetAll();
		MissionMaster.save();
		StatsCentral.save();
	}
}
