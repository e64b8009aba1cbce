using Holoville.HOTween;

/// <summary>
/// A tween that advances only while the given state runs.
/// </summary>
public static class Tween {
	public static Tweener to(object target, float seconds, TweenParms parms, ActiveState state) {
		return PuppetMaster.getStaticPuppet(state).Run(new Tweener(target, seconds, parms));
	}
}
