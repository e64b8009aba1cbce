/*
 * Reaction that plays the Timeline label when animated, or calls Stop with labelInstant when
 * instant; an empty label skips that case.
 */
using UnityEngine;

public class ReactionTimeline : UIReaction {
	public string label = string.Empty;
	public string labelInstant = string.Empty;

	public override void onCalled(GameObject go, bool instant)
    {
		if (!instant)
        {
			if (label != string.Empty)
				go.GetComponent<Timeline>().Play(label);
		}
        else
        {
			if (labelInstant != string.Empty)
				go.GetComponent<Timeline>().Stop(labelInstant);
		}
	}
}
