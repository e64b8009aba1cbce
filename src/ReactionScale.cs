/*
 * Reaction that tweens localScale to scale. With instant it kills the layer's tween and sets the
 * scale at once; the Vector2 to Vector3 conversion gives z = 0 in both cases.
 */
using UnityEngine;

public class ReactionScale : UIReaction {
	public Vector2 scale = Vector2.one;
	public Holoville.HOTween.EaseType ease;
	public float time;

	public override void onCalled(GameObject go, bool instant)
    {
		if (!instant)
        {
			Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
			parms.Ease(ease);
			parms.Prop("localScale", (Vector3)scale);
			preventTweenOverlap(go, Tween.to(go.transform, time, parms, ActiveState.Generic));
        }
        else
        {
			preventTweenOverlap(go, null);
			go.transform.localScale = scale;
        }
	}
}
