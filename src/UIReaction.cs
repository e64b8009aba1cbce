/*
 * Base for reactions attached to UI objects. Each reaction runs onCalled only from the handler
 * matching its trigger, then marks the object's UI as intercepted unless overrideBaseBehavior is
 * false. A static table keyed by GameObject and reactionLayer keeps at most one running tween per
 * layer, so a new tween on the same object and layer kills the old one, while tweens on different
 * layers run side by side.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections.Generic;

public enum ReactionTrigger { 
	Highlight,
	Unhighlight,
	Select,
	Unselect,
	Show,
	Hide
}

public class UIReaction : MonoBehaviour
{
	private static Dictionary<GameObject, Dictionary<int, Tweener>> tweens = new Dictionary<GameObject, Dictionary<int, Tweener>>();
	public int reactionLayer = 0;
	public ReactionTrigger trigger = ReactionTrigger.Highlight;

	/// <summary>
	/// Subclasses override onCalled with the actual effect; the base does nothing.
	/// </summary>
	public virtual void onCalled(GameObject go, bool instant) {}
	
	protected bool overrideBaseBehavior = true;
	
	public virtual Tweener preventTweenOverlap(GameObject go, Tweener newTween)
    {
		Dictionary<int, Tweener> currentDictionary;
		
		// Passing null kills the layer's tween and stores null, as the instant branches of
		// subclasses do.
		if ( tweens.TryGetValue(go, out currentDictionary) )
        {
			Tweener currentTween;
			
			if ( currentDictionary.TryGetValue(reactionLayer, out currentTween) )
            {
				if (currentTween != null)
                {
					currentTween.Kill();
				}
            }
            else
            {
				currentDictionary.Add(reactionLayer, newTween);
            }

			currentDictionary[reactionLayer] = newTween;
		}
        else
        {
			Dictionary<int, Tweener> newDictionary = new Dictionary<int, Tweener>();
			newDictionary.Add(reactionLayer, newTween);
			tweens.Add(go, newDictionary);
		}
		
		// On completion the tweened object receives an onAnimComplete message, which needs no
		// receiver.
		if (newTween != null)
		      newTween.ApplyCallback(CallbackType.OnComplete, onComplete, go);
		
		return newTween;
	}
	
	void onComplete(TweenEvent e)
    {
		((GameObject)((object[])e.parms)[0]).SendMessage("onAnimComplete", SendMessageOptions.DontRequireReceiver);
	}
	
	void onHighlight(bool instant)
    {
		if (trigger == ReactionTrigger.Highlight)
        {
			onCalled(gameObject, instant);
			if (overrideBaseBehavior)
				GetComponent<UI>().intercepted = true;
		}
	}
	
	void onUnhighlight(bool instant)
    {
		if (trigger == ReactionTrigger.Unhighlight)
        {
			onCalled(gameObject, instant);
			if (overrideBaseBehavior)
				GetComponent<UI>().intercepted = true;
		}
	}
	
	void onSelect(bool instant)
    {
		if (trigger == ReactionTrigger.Select)
        {
			onCalled(gameObject, instant);
			
			if (overrideBaseBehavior)
				GetComponent<UI>().intercepted = true;
		}
	}
	
	void onUnselect(bool instant)
    {
		if (trigger == ReactionTrigger.Unselect)
        {
			onCalled(gameObject, instant);
			if (overrideBaseBehavior)
				GetComponent<UI>().intercepted = true;
		}
	}
	
	void onShow(bool instant)
    {
		if (trigger == ReactionTrigger.Show)
        {
			onCalled(gameObject, instant);
			
	
			if (overrideBaseBehavior)
				GetComponent<UI>().intercepted = true;
		}
	}
	
	void onHide(bool instant)
    {
		if (trigger == ReactionTrigger.Hide)
        {
			onCalled(gameObject, instant);
			
			if (overrideBaseBehavior)
				GetComponent<UI>().intercepted = true;
		}
	}
}
