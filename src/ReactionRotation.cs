/*
 * Reaction that spins a GameObject about its z axis. An animated call snaps to rotationStart,
 * then, after an optional delay, tweens localRotation to rotation. An instant call kills any tween
 * running on this reaction's layer and jumps straight to rotation.
 */
using UnityEngine;

public class ReactionRotation : UIReaction {
	public float rotation = 0f;
	public float rotationStart = 0f;
	public Holoville.HOTween.EaseType ease;
	public float time;
	public int delay = 0;

	override public void onCalled(GameObject go, bool instant)
    {
		if (!instant)
        {
			go.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, rotationStart));
			// delay is passed to PuppetMaster.WaitToDo; zero or a negative value starts the tween
			// immediately.
			if (delay > 0)
            {
				PuppetMaster.WaitToDo(()=>{
										onCalledDelay(go);
										},
									  delay,
									  ActiveState.Generic);
			}
            else
            {
				onCalledDelay(go);
			}
        }
        else
        {
			preventTweenOverlap(go, null);
			go.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, rotation));
        }
	}
	
	void onCalledDelay(GameObject go)
    {
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.Ease(ease);
		parms.Prop("localRotation", Quaternion.Euler(new Vector3(0f, 0f, rotation)));
		preventTweenOverlap(go, Tween.to(go.transform, time, parms, ActiveState.Generic));
	}
}
