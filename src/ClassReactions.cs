using UnityEngine;

/// <summary>
/// The reactions shared by a UI class: each child is named after a UI_Class and carries the
/// UIReaction components run for that class.
/// </summary>
public class ClassReactions : MonoBehaviour {
	
	static ClassReactions instance;
	
	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Runs, on go, the reactions of that class whose trigger matches; true when one ran.
	/// </summary>
	public static bool onReaction(string uiClass, ReactionTrigger trigger, GameObject go, bool instant) {
		bool ran = false;
		Transform reactions = instance.transform.FindChild(uiClass);
		if(reactions != null) {
			foreach(UIReaction reaction in reactions.GetComponents<UIReaction>()) {
				if(reaction.trigger == trigger) {
					reaction.onCalled(go, instant);
					ran = true;
				}
			}
		}
		return ran;
	}
}
