/*
 * Page used for screen changes: UI.transitTo stores an action and shows this page, and the
 * Timeline's transit event runs that action once and clears it.
 */
using UnityEngine;

public class Transition : Page
{
	public System.Action todo;
	
	override protected void Awake()
	{
		base.Awake();
	}
	
	public override void init()
	{
		Timeline anim = GetComponent<Timeline>();
		// Adds a show label at frame 0 when the timeline lacks one.
		if (!anim.hasLabel("show"))
			anim.setLabel("show", 0);
		
		anim.caller.Listen("transit", onTransit);
		base.init();
	}
	
	public void midTransit()
	{
		Timeline anim = GetComponent<Timeline>();
		
		show(false, false);
		
		anim.Play(20);
	}
	
	void onTransit()
	{
		if (todo != null)
		{
			todo();
			todo = null;
		}
	}
}
