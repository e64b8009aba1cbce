using UnityEngine;

/// <summary>
/// A selectable UI element. When no reaction intercepted a highlight or unhighlight, the element's own
/// look runs (its highlight, unhighlight, highlightInstant or unhighlightInstant method).
/// </summary>
public class Button : UI {
	
	public bool available = true;
	
	protected override void Awake() {
		base.Awake();
		staticCaller.Listen("enableButtonClass", onEnableButtonClass);
		staticCaller.Listen("disableButtonClass", onDisableButtonClass);
		staticCaller.Listen("disableAllBut", onDisableAllBut);
		staticCaller.Listen("enableAll", onEnableAll);
		staticCaller.Listen("disableAll", onDisableAll);
	}
	
	void onEnableButtonClass(string val) {
		if(val == UI_Class) {
			available = true;
		}
	}
	
	void onDisableButtonClass(string val) {
		if(val == UI_Class) {
			available = false;
		}
	}
	
	void onDisableAllBut(string val) {
		if(val != UI_Class) {
			available = false;
		}
	}
	
	void onEnableAll() {
		available = true;
	}
	
	void onDisableAll() {
		available = false;
	}
	
	public virtual void select(bool instant = false) {
		SendMessage("onSelect", instant, SendMessageOptions.DontRequireReceiver);
	}
	
	protected override void onHighlight(bool instant) {
		base.onHighlight(instant);
		ownLook(instant ? "highlightInstant" : "highlight");
	}
	
	protected override void onUnhighlight(bool instant) {
		base.onUnhighlight(instant);
		ownLook(instant ? "unhighlightInstant" : "unhighlight");
	}
	
	/// <summary>
	/// Waits a tick, so that every reaction on the object has answered the message first.
	/// </summary>
	void ownLook(string look) {
		PuppetMaster.WaitToDo(() => {
			if(!intercepted) {
				SendMessage(look, SendMessageOptions.DontRequireReceiver);
			}
		}, 0);
	}
}
