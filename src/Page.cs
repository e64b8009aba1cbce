using UnityEngine;

/// <summary>
/// A screen that the game shows and hides; pages start hidden once the UI begins.
/// </summary>
public class Page : UI {
	
	public string group = "";
	
	public override void init() {
		if(!inited) {
			if(group != "") {
				UI.addItemToGroup(this, group);
			}
			gameObject.SetActive(false);
		}
		base.init();
	}
	
	/// <summary>
	/// Activates the page, tells it and its children onShow, and plays its timeline's "show" label
	/// when it has one.
	/// </summary>
	public virtual void show(bool overrideGroup = false, bool instant = false) {
		gameObject.SetActive(true);
		BroadcastMessage("onShow", instant, SendMessageOptions.DontRequireReceiver);
		Timeline anim = GetComponent<Timeline>();
		if(anim != null && anim.hasLabel("show")) {
			anim.Play("show");
		}
	}
	
	public virtual void hide(bool instant = false) {
		BroadcastMessage("onHide", instant, SendMessageOptions.DontRequireReceiver);
		gameObject.SetActive(false);
	}
}
