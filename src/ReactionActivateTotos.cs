/*
 * UI reaction that clears overrideBaseBehavior in Awake and takes no action of its own when
 * called.
 */
using UnityEngine;

public class ReactionActivateTotos : UIReaction {

	public bool DeactivateInstead;

    public bool showAll;

	public float distributeSpan;

	void Awake () {
		overrideBaseBehavior = false;
	}

	public override void onCalled( GameObject go, bool instant ){
		
	}
	
}
