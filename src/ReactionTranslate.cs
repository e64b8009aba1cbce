/*
 * Reaction that moves a GameObject in local space from positionBegin to positionEnd, tweened, or
 * when instant set at once after killing the layer's running tween.
 */
using UnityEngine;

public class ReactionTranslate : UIReaction {
	public Vector3 positionBegin = Vector3.zero;
	public Vector3 positionEnd 	 = Vector3.zero;
	public Holoville.HOTween.EaseType ease;
	public float time;

	public override void onCalled(GameObject go, bool instant)
    {
		if (!instant)
        {
			// Equal z values mean depth is not animated: both take the object's current z. They
			// stay equal afterwards, so each later call re-reads the current z.
			if (positionBegin.z == positionEnd.z)
            {
				Vector3 temp = go.transform.localPosition;
				positionBegin.z = positionEnd.z = temp.z;
			}
			
			go.transform.localPosition = positionBegin;
			Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
			parms.Ease(ease);
			parms.Prop("localPosition", positionEnd);
			preventTweenOverlap(go, Tween.to(go.transform, time, parms, ActiveState.Generic));
        }
        else
        {
			preventTweenOverlap(go, null);
			go.transform.localPosition = positionEnd;
        }
	}
}
