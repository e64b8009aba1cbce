using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Generated keyframe timeline: while playing, one row of frames a tick, each setting a named child;
/// an instruction at a step runs when that step plays. Stops at its end.
/// </summary>
public class Timeline : MonoBehaviour {
	
	public FrameInTransform[][] frames = new FrameInTransform[0][];
	public Instruction[] instructions = new Instruction[0];
	
	public int currentStep;
	public bool playing;
	
	Dictionary<string, int> labels = new Dictionary<string, int>();
	
	Caller _caller;
	
	/// <summary>
	/// Hears the timeline's "event" instructions.
	/// </summary>
	public Caller caller {
		get {
			if(_caller == null) {
				_caller = new Caller();
			}
			return _caller;
		}
	}
	
	protected virtual void getFile() {
	}
	
	void Awake() {
		getFile();
	}
	
	public void setLabel(string label, int step) {
		labels[label] = step;
	}
	
	public bool hasLabel(string label) {
		return labels.ContainsKey(label);
	}
	
	public void setInstruction(int step, System.Action action) {
		instructions[step] = new Instruction(action);
	}
	
	public void Play(string label) {
		Play(labels[label]);
	}
	
	public void Play(int step) {
		currentStep = step;
		playing = true;
	}
	
	public void Stop() {
		playing = false;
	}
	
	/// <summary>
	/// Goes to the label's step, sets its row and stays there.
	/// </summary>
	public void Stop(string label) {
		playing = false;
		currentStep = labels[label];
		playStep(currentStep);
	}
	
	void Update() {
		if(playing) {
			playStep(currentStep++);
			if(currentStep >= frames.Length) {
				playing = false;
			}
		}
	}
	
	void playStep(int step) {
		foreach(FrameInTransform frame in frames[step]) {
			frame.apply(transform);
		}
		if(step < instructions.Length && instructions[step] != null) {
			instructions[step].run(this);
		}
	}
}
