using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Tick scheduler of one object: named updates, counted waits and tweens, run one tick a frame while
/// PuppetMaster.gameState is the puppet's state (Generic always runs). An object's own puppet belongs
/// to Play, so gameplay objects stop on pause.
/// </summary>
public class Puppet : MonoBehaviour {
	
	public ActiveState state = ActiveState.Play;
	
	class Wait {
		public Action action;
		public int ticks;
		public string id;
		public int frame;
	}
	
	Dictionary<string, Action> updates = new Dictionary<string, Action>();
	List<Wait> waits = new List<Wait>();
	Dictionary<string, Tweener> tweens = new Dictionary<string, Tweener>();
	List<Tweener> running = new List<Tweener>();
	
	static Dictionary<ActiveState, Caller> callers = new Dictionary<ActiveState, Caller>();
	
	/// <summary>
	/// Puppets of that state made from now on drop their work when the caller signals "endGameplay".
	/// </summary>
	public static void SetCaller(ActiveState state, Caller caller) {
		callers[state] = caller;
	}
	
	void Awake() {
		Caller caller;
		if(callers.TryGetValue(state, out caller)) {
			caller.Listen("endGameplay", clean);
		}
	}
	
	/// <summary>
	/// Installs, replaces or, with null, removes the update of that name.
	/// </summary>
	public void SetUpdate(Action action, string name) {
		if(action == null) {
			updates.Remove(name);
		} else {
			updates[name] = action;
		}
	}
	
	/// <summary>
	/// Runs the action once after that many ticks; 0 is the next tick, never the current one. A wait
	/// with an id replaces the earlier wait of that id.
	/// </summary>
	public void WaitToDo(Action action, int ticks = 0, string id = null) {
		if(id != null) {
			CancelWaitToDo(id);
		}
		waits.Add(new Wait { action = action, ticks = ticks, id = id, frame = Time.frameCount });
	}
	
	public void WaitToDo(Action<object[]> action, int ticks, string id, object[] parms) {
		WaitToDo(() => action(parms), ticks, id);
	}
	
	public void CancelWaitToDo(string id) {
		waits.RemoveAll(w => w.id == id);
	}
	
	/// <summary>
	/// Tweens the target while this puppet runs; a tween of the same id is killed and replaced.
	/// </summary>
	public Tweener Tween(object target, float seconds, TweenParms parms, string id) {
		Tweener old;
		if(tweens.TryGetValue(id, out old)) {
			old.Kill();
		}
		tweens[id] = Run(new Tweener(target, seconds, parms));
		return tweens[id];
	}
	
	public Tweener GetTween(string id) {
		Tweener tween;
		tweens.TryGetValue(id, out tween);
		return tween;
	}
	
	internal Tweener Run(Tweener tween) {
		running.Add(tween);
		return tween;
	}
	
	internal void clean() {
		updates.Clear();
		waits.Clear();
		foreach(Tweener tween in running) {
			tween.Kill();
		}
		running.Clear();
	}
	
	void Update() {
		if(state != ActiveState.Generic && PuppetMaster.gameState != state) {
			return;
		}
		foreach(string name in new List<string>(updates.Keys)) {
			Action update;
			if(updates.TryGetValue(name, out update)) {
				update();
			}
		}
		foreach(Wait wait in waits.ToArray()) {
			if(wait.frame == Time.frameCount || !waits.Contains(wait) || wait.ticks-- > 0) {
				continue;
			}
			waits.Remove(wait);
			wait.action();
		}
		foreach(Tweener tween in running.ToArray()) {
			if(tween.Update(Time.deltaTime)) {
				running.Remove(tween);
			}
		}
	}
}
