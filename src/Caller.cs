/*
 * Named signal hub: listeners register plain or string-taking actions under a signal name, and
 * Call invokes every action registered under that name. The two kinds live in separate tables, so
 * a string signal never reaches plain listeners of the same name. Destroy drops every registration
 * at once.
 */
using System;
using System.Collections.Generic;

public class Caller {
	Dictionary<string, List<System.Action>> fakeEvents = new Dictionary<string, List<Action>>();
	Dictionary<string, List<System.Action<string>>> fakeStringEvents = new Dictionary<string, List<Action<string>>>();
	
	public Caller() {}
	
	public void Listen(string toListen, System.Action action) {
		if(!fakeEvents.ContainsKey(toListen)) {
			fakeEvents.Add(toListen, new List<System.Action>());
		}
		fakeEvents[toListen].Add(action);
	}
	
	public void Listen(string toListen, System.Action<string> action) {
		if(!fakeStringEvents.ContainsKey(toListen)) {
			fakeStringEvents.Add(toListen, new List<System.Action<string>>());
		}
		fakeStringEvents[toListen].Add(action);
	}
	
	/// <summary>
	/// Removes a single registration of the delegate. An action that was added twice is left
	/// registered once.
	/// </summary>
	public void CancelListen(string toListen, System.Action action) {
		if(fakeEvents.ContainsKey(toListen) && fakeEvents[toListen].Contains(action)) {
			fakeEvents[toListen].Remove(action);	
		}
	}
	
	public void CancelListen(string toListen, System.Action<string> action) {
		if(fakeStringEvents.ContainsKey(toListen) && fakeStringEvents[toListen].Contains(action)) {
			fakeStringEvents[toListen].Remove(action);	
		}
	}
	
	public void Call(string signal) {
		if(!fakeEvents.ContainsKey(signal)) {
			return;	
		}
		List<Action> currentEvents = fakeEvents[signal];
		// Listeners run from a snapshot, so a listener may add or cancel listeners during the call
		// without disturbing the loop. The last-registered listener runs first.
		Action[] doThem = currentEvents.ToArray();
		int i = doThem.Length;
		while(i-->0) {
			doThem[i]();
		}
	}
	
	public void Call(string signal, string param) {
		if(!fakeStringEvents.ContainsKey(signal)) {
			return;	
		}
		
		List<Action<string>> currentEvents = fakeStringEvents[signal];
		Action<string>[] doThem = currentEvents.ToArray();
		int i = doThem.Length;
				
		while(i-->0) {
			doThem[i](param);
		}
	}

	/// <summary>
	/// The tables are replaced rather than cleared, so a Call already in progress still finishes
	/// its own snapshot.
	/// </summary>
	internal void Destroy() {
		fakeEvents = new Dictionary<string, List<Action>>();
		fakeStringEvents = new Dictionary<string, List<Action<string>>>();
	}
}
