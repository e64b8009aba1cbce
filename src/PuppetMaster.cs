using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Static tick scheduler: one Puppet per state on a hidden object kept across loads. Work given
/// without a state is Generic and always runs.
/// </summary>
public static class PuppetMaster {
	
	public static ActiveState gameState = ActiveState.Generic;
	
	/// <summary>
	/// The state that resume returns to.
	/// </summary>
	public static ActiveState playState = ActiveState.Play;
	
	static Dictionary<ActiveState, Puppet> puppets;
	
	public static Puppet getStaticPuppet(ActiveState state) {
		if(puppets == null) {
			puppets = new Dictionary<ActiveState, Puppet>();
			GameObject holder = new GameObject("PuppetMaster");
			holder.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(holder);
			foreach(ActiveState each in Enum.GetValues(typeof(ActiveState))) {
				puppets[each] = holder.AddComponent<Puppet>();
				puppets[each].state = each;
			}
			holder.SetActive(true);
		}
		return puppets[state];
	}
	
	public static void SetUpdate(Action action, string name, ActiveState state = ActiveState.Generic) {
		getStaticPuppet(state).SetUpdate(action, name);
	}
	
	public static void WaitToDo(Action action, int ticks = 0, ActiveState state = ActiveState.Generic) {
		getStaticPuppet(state).WaitToDo(action, ticks);
	}
	
	public static void WaitToDo(Action action, int ticks, string id, ActiveState state = ActiveState.Generic) {
		getStaticPuppet(state).WaitToDo(action, ticks, id);
	}
	
	public static void CancelWaitToDo(string id) {
		foreach(ActiveState state in Enum.GetValues(typeof(ActiveState))) {
			getStaticPuppet(state).CancelWaitToDo(id);
		}
	}
	
	/// <summary>
	/// Drops the static work of that state.
	/// </summary>
	public static void CleanMode(ActiveState state) {
		getStaticPuppet(state).clean();
	}
}
