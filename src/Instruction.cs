/// <summary>
/// A timeline step's instruction: an "event" calls its param on the timeline's caller; one set
/// through setInstruction runs its action.
/// </summary>
public class Instruction {
	
	public string type;
	public string param;
	System.Action action;
	
	public Instruction(string type, string param) {
		this.type = type;
		this.param = param;
	}
	
	public Instruction(System.Action action) {
		type = "function";
		this.action = action;
	}
	
	public void run(Timeline timeline) {
		if(type == "event") {
			timeline.caller.Call(param);
		} else if(action != null) {
			action();
		}
	}
}
