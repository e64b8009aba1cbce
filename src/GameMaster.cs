/*
 * Static controller of one gameplay session. init, called from the scene's Initializer, finds the
 * cameras, hands Puppet the session Caller for the Play state, and defers init2. init2 broadcasts
 * initialize, builds the GameHelper and starts the per-update pause check. One wait later,
 * initialized wires the FPI listeners, broadcasts ready and enters the play state. endGameplay
 * tears the session down and drops the Caller, so the next access builds a fresh one.
 */
using UnityEngine;
using System;

public static class GameMaster {
	public static GameHelper helper;
	private static Caller _caller = null;
	/// <summary>
	/// Created lazily, so after endGameplay clears it, the next session's listeners start on an
	/// empty Caller.
	/// </summary>
	public static Caller caller {
		get {
			if(_caller == null) {
				_caller = new Caller();
			}
			return _caller;
		}
	}
	static Initializer initializer;
	public static Camera cam;
	public static SessionStats mainStats;
	public static GameStats gameStats;
	public static Shaker camShaker;
	
	public static bool ready = false;
	
	static string currentLevel;
		
	static int _realTime = 0;
	public static int realTime {
		get {
			// Divides the count by roughly 6 and truncates: 600 counts give 99, not 100, because
			// 0.166666 is slightly under one sixth.
			return (int)(_realTime * 0.166666f);
		}
	}
	
	public static int whichPlayerPressed;
	
	public static void init(Initializer initializer, SessionStats mainStats) {
		// Reading Master.caller runs Master.start when Master has no Caller yet.
		Master.caller.CancelListen("dummyToLoadTheGoddamnedMaster",()=>{});
		GameMaster.mainStats = mainStats;
		GameMaster.initializer = initializer;
		_realTime = 0;
		// The loaded scene needs objects named GameplayCam and cam. Find returns null otherwise,
		// and the GetComponent call then throws.
		camShaker = GameObject.Find("GameplayCam").GetComponent<Shaker>();

		Puppet.SetCaller(ActiveState.Play, caller);
		
		cam = GameObject.Find("cam").GetComponent<Camera>();
		
		// init2 runs later through PuppetMaster, after a wait of 0, not inside this call; ready
		// below is set before it has run.
		PuppetMaster.WaitToDo(init2,0, "waitInit", ActiveState.Generic);
		
		ready = true;
		
	}
	
	static void init2()
	{
		caller.Call("initialize");
		
		helper = new GameHelper(initializer);
		helper.init();	
		
		PuppetMaster.SetUpdate(update,"updateForPause");
		
		// resume sets gameState to whatever playState currently holds.
		resume();
		
		PuppetMaster.WaitToDo(initialized, 1);
	}
	
	static void initialized()
	{
		caller.Listen("endGameplay", FPI.instance.onEndGameplay);
		caller.Listen("ready",FPI.instance.onGameReady);
		caller.Listen("failure",FPI.instance.onFailure);
		caller.Listen("callPause", FPI.instance.onPause);
		caller.Listen("callResume", FPI.instance.onResume);
		
		caller.Call("ready");
		
		// Has the same effect as resume, without the callResume broadcast.
		gameState = playState;
	}
	
	public static void beginGameplay()
	{
		caller.Call("beginGameplay");
		canPause = true;
	}
	
	public static void startLevel(string sceneName)
	{
		// The session of the level loaded before (such as the one behind the splash) ends first, so
		// its listeners do not answer the new session's signals.
		endGameplay();
		ready = false;
		canPause = false;
		currentLevel = sceneName;
		// ready stays false until init runs again from the new scene's Initializer.
		Application.LoadLevel(sceneName);
	}
	
	public static void restart()
	{
		canPause = false;
		// This call leaves the scene loaded. startLevel then calls endGameplay again, which does
		// nothing because helper is already null.
		endGameplay(false);
		startLevel("level1");
	}
	
	static void restart2()
	{
	}
	
	static bool _canPause = true;
	
	/// <summary>
	/// Outside the interface state, START or SYSTEM from a listed player toggles pause. While
	/// paused, START is queried with the pausing player's index and SYSTEM with 0.
	/// </summary>
	static void update() {
		if(PuppetMaster.gameState != ActiveState.Interface) {
			if(PuppetMaster.gameState != ActiveState.Pause) {
				if(MultiPlayerInterface.GetButtonDown("START", 0, out whichPlayerPressed) ||MultiPlayerInterface.GetButtonDown("SYSTEM", 0, out whichPlayerPressed)) {
					if(FPI.players.Contains(whichPlayerPressed)) {
						TogglePause();
					}
				}
			} else {
				int pressed;
				if(MultiPlayerInterface.GetButtonDown("START", whichPlayerPressed, out pressed) ||MultiPlayerInterface.GetButtonDown("SYSTEM", 0, out pressed)) {
					if(FPI.players.Contains(pressed)) {
							TogglePause();
					}
				}
			}
		}
		
		// init2 registers update even while canPause is false, so the clock stays frozen until
		// beginGameplay sets canPause.
		if(canPause) {
			_realTime++;
		}
		
		helper.update();		
	}
	
	public static void TogglePause() {
		if(canPause) {
			if(PuppetMaster.gameState == ActiveState.Pause) {
				askResume();
			} else {
				askPause();
			}
		}
	}
	
	static void onResume() {
	}
	
	public static void diedNotEnoughWhite() {
		died();
	}
	
	/// <summary>
	/// Broadcasts failure, unhooks update so pause input and the clock stop, then pauses.
	/// </summary>
	public static void died() {
		caller.Call("failure");
		PuppetMaster.SetUpdate(null,"updateForPause");
		pause();
	}
	
	/// <summary>
	/// Does its work only while a helper exists, so later calls do nothing. The endGameplay
	/// broadcast goes out before the Caller is destroyed, so its listeners still receive it.
	/// </summary>
	public static void endGameplay(bool forMenu = false) {
		if(helper != null) {
			Time.timeScale = 1;
			helper.destroy();
			helper = null;
			caller.Call("endGameplay");
			caller.Destroy();
			_caller = null;
			PuppetMaster.gameState = ActiveState.Interface;
			PuppetMaster.SetUpdate(null,"updateForPause");
		
			PuppetMaster.CleanMode(ActiveState.Play);
			
			if(forMenu) {
				Application.LoadLevel("dummy");
			}
		}
	}
	
	public static void askPause() {
		if(canPause) {
			pause();
			caller.Call("callPause");
		}
	}
	
	public static void pause() {
		gameState = ActiveState.Pause;
	}
	
	public static ActiveState gameState {
		get {
			return PuppetMaster.gameState;
		}
		set {
			PuppetMaster.gameState = value;
		}
	}
	
	public static ActiveState playState {
		get {
			return PuppetMaster.playState;
		}
		set {
			PuppetMaster.playState = value;
		}
	}
	
	public static void askResume() {
		if(canPause) {
			resume();
			caller.Call("callResume");
		}
	}
	
	public static void resume() {
		gameState = playState;

	}
	
	
	/// <summary>
	/// Setting this also adds update to, or removes it from, PuppetMaster's updateForPause slot.
	/// Turning it off stops the pause check, the clock and helper.update together.
	/// </summary>
	public static bool canPause {
		get {
			return _canPause;
		}
		set {
			if(value) {
				PuppetMaster.SetUpdate(update, "updateForPause");
			} else {
				PuppetMaster.SetUpdate(null, "updateForPause");
			}
			_canPause = value;
		}
	}
}
