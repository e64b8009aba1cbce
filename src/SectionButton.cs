/*
 * Button whose highlight swaps its child text mesh to highlightFont, also calls select(false), and
 * tweens the scale to 1.157 over 0.3 s. Unhighlight restores the font captured in Start and tweens
 * the scale back to 1. The instant variants set the same values without tweening.
 */
using UnityEngine;

public class SectionButton : Button
{
	tk2dTextMesh text;
	tk2dFontData font;
	public tk2dFontData highlightFont;
	
	void Start() 
	{
		text = GetComponentInChildren<tk2dTextMesh>();
		font = text.font;
	}
	
	void highlight()
	{
		select(false);
		text.font = highlightFont;
		text.Commit();
		
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.Ease(Holoville.HOTween.EaseType.EaseOutCirc);
		parms.Prop("localScale", new Vector3(1.157f, 1.157f, 1f));
		Tween.to(transform, 0.3f, parms, ActiveState.Generic);
	}
	
	void unhighlight()
	{
		text.font = font;
		text.Commit();
		
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.Ease(Holoville.HOTween.EaseType.EaseOutCirc);
		parms.Prop("localScale", new Vector3(1f, 1f, 1f));
		Tween.to(transform, 0.3f, parms, ActiveState.Generic);
	}
	
	void highlightInstant()
	{
		text.font = highlightFont;
		text.Commit();
		select(false);
		transform.localScale = new Vector3(1.157f, 1.157f, 1f);
	}
	
	void unhighlightInstant()
	{
		text.font = font;
		text.Commit();
		transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
