/*
 * Base for every UI element. Each instance registers its GameObject by name in a static table,
 * which getPage, getItem, setText and getText look up. Initialization waits for Master's
 * initOnBegin broadcast until the first init sets UI.started; objects created after that run init
 * from Awake. The reaction hooks forward to ClassReactions with UI_Class and store whether the
 * reaction intercepted the default behavior. Static helpers handle page and button groups, the
 * transition and dark backdrop pages, and number and time formatting.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI : MonoBehaviour
{
	public string UI_Class = "standard";
	
	private static Caller _caller;
	private Caller _callerInside = null;
	
	public static Dictionary<string, GameObject> items = new Dictionary<string, GameObject>();
	
	private static Transition transit;
	private static Page darkenBackground;
	
	[System.NonSerialized]
	public bool intercepted = false;
	public static bool started = false;
	public static bool exists = false;
	
	protected bool inited = false;

	public static Caller staticCaller
	{
		get
		{
			if (_caller == null)
				_caller = new Caller();
			
			return _caller;
		}
	}
	
	public Caller caller
	{
		get
		{
			if (_callerInside == null)
				_callerInside = new Caller();
			
			return _callerInside;
		}
	}
	
	
	// CAMERA STUFF //
	public static Camera Cam;
	
	public static float minX;
	public static float maxX;
	public static float midX;
	public static float spanX;
	//////////////////
	
	public static Dictionary<string, List<Page>> pageGroups = new Dictionary<string, List<Page>>();
	public static Dictionary<string, List<Button>> buttonGroups = new Dictionary<string, List<Button>>();

	protected virtual void Awake()
	{
		exists = true;
		
		// Names are keys: a second object with a name already taken is not added, so lookups
		// return the first one.
		if (!items.ContainsKey(this.name))
			items.Add(this.name, transform.gameObject);
		
		// For the object with a tk2dCamera, the screen's horizontal world extent is measured with
		// the camera moved to the origin, so minX and maxX are offsets from the camera position;
		// the old position is then restored.
		if (GetComponent<tk2dCamera>() != null)
		{
			Cam = GetComponent<Camera>();

			Vector3 oldPos = Cam.transform.position;
			
			Cam.transform.position = new Vector3(0f, 0f, 0f);
			
			minX = Cam.ScreenToWorldPoint(new Vector3(0f, 					  	 0f, 0f)).x;
			maxX = Cam.ScreenToWorldPoint(new Vector3(   Screen.width, Screen.height, 0f)).x;
			midX = (minX + maxX) * 0.5f;
			
			spanX = maxX - minX;
			
			Cam.transform.position = oldPos;
		}
		
		if (!UI.started)
        {
			Master.caller.Listen("initOnBegin", init);
        }
        else
        {
			init();
		}
	}
	
	/// <summary>
	/// These helpers only broadcast on the static caller, and they affect whatever listeners
	/// subscribe there.
	/// </summary>
	public static void enableButtonClass(string val)
	{ staticCaller.Call("enableButtonClass", val); }
	public static void enableAllButtons()
	{ staticCaller.Call("enableAll"); } 
	
	public static void disableButtonClass(string val)
	{ staticCaller.Call("disableButtonClass", val); }
	public static void disableAllButtons()
	{ staticCaller.Call("disableAll"); } 
	public static void disableAllButtonsBut(string val)
	{ staticCaller.Call("disableAllBut", val); } 
	
	/// <summary>
	/// Places the dark backdrop at 15 units greater z than the element. darkenBackground is set in
	/// begin2, so begin must have run first.
	/// </summary>
	public static void darkenBehind(GameObject element, bool instant)
	{
		darkenBackground.show(instant, false);
		
		Vector3 pos = darkenBackground.transform.position;
		pos.z = element.transform.position.z + 15f;
		
		darkenBackground.transform.position = pos;
	}
	
	public static void undarken(bool instant)
	{
		darkenBackground.hide(instant);
	}

	public static void addItemToGroup(Page page, string group)
    {
		// Groups are created on first use; adding the same page twice lists it twice.
		if (!pageGroups.ContainsKey(group))
			pageGroups.Add(group, new List<Page>());
		
		pageGroups[group].Add(page);
	}

	public static void addButtonToGroup(Button button, string group)
    {
		if (!buttonGroups.ContainsKey(group))
			buttonGroups.Add(group, new List<Button>());
		
		buttonGroups[group].Add(button);
	}

	public static void showGroup(string group, bool instant = false)
    {
		// An unknown group name throws KeyNotFoundException, because the dictionary is indexed
		// directly.
		foreach(Page page in pageGroups[group])
        {
			page.show(instant, false);
        }
	}

	public static void hideGroup(string group, bool instant = false)
    {
		foreach(Page page in pageGroups[group])
        {
			page.hide(instant);
        }
	}

	public virtual void init()
    {
		// The inited guard lets init run its body once: it unsubscribes from initOnBegin, marks UI
		// as started and keeps the object across scene loads.
		if (!inited)
        {
			Master.caller.CancelListen("initOnBegin", init);
			UI.started = true;
			DontDestroyOnLoad(gameObject);
			inited = true;
		}
	}
	
	public static void begin()
	{
        PuppetMaster.WaitToDo(begin2, 0, ActiveState.Generic);
    }

	static void begin2()
	{
		// Order matters: the broadcast initializes every waiting UI first, then the Transition and
		// DarkBG pages are fetched, then FPI is initialized, and FPI.begin runs only when
		// GameMaster is not ready.
		Master.caller.Call("initOnBegin");
		
		transit = (Transition)UI.getPage("Transition");
		
		darkenBackground = getPage("DarkBG");

        FPI.instance.init();
		
		if (!GameMaster.ready)
        {
			FPI.instance.begin();
		}
	}

	public static void transitTo(System.Action act)
	{
		// Only one action is held: a second transitTo before the transit event replaces the first.
		transit.todo = act;
		transit.show(false, false);
	}
	
	public static void setText(string name, string text)
	{
		// Unknown names throw KeyNotFoundException, as in getText, getPage and getItem.
		tk2dTextMesh textMesh = UI.items[name].GetComponent<tk2dTextMesh>();
		textMesh.text = text;
		textMesh.Commit();
	}
	
	public static string getText(string name)
	{
		tk2dTextMesh textMesh = UI.items[name].GetComponent<tk2dTextMesh>();
		
		return textMesh.text;
	}
	
	public static Page getPage(string name)
	{
		return items[name].GetComponent<Page>();
	}
	
	public static GameObject getItem(string name)
	{
		return items[name];
	}
	
	/// <summary>
	/// Walks up from go's parent and returns the nearest ancestor with a UI component, or null when
	/// the root is reached without one. go itself is not checked, and go must have a parent.
	/// </summary>
	public static UI getParent(GameObject go)
	{
		UI ui = null;
		GameObject temp = go.transform.parent.gameObject;
		
		do
		{
			UI[] com = temp.GetComponents<UI>();
			if (com.Length > 0)
				ui = com[0];
			
			if (temp.gameObject.transform.parent == null)
			{
				if (ui != null)
					return ui;
				else
					return null;
			}
			
			temp = temp.gameObject.transform.parent.gameObject;
		} while (ui == null);
		
		return ui;
	}
	
	public static void hideParent(GameObject go)
	{
		((Page)getParent(go)).hide(false);
	}
	
	/// <summary>
	/// The name entry is removed before destroying, so the name can be registered again.
	/// </summary>
	public void destroy()
	{
		items.Remove(this.name);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Inserts a comma every three digits from the right and skips a leading minus: 1234567 gives
	/// 1,234,567, -123456 gives -123,456, and -123 is unchanged.
	/// </summary>
	public static string spacify(int val)
	{
		string  s = val.ToString();
		List<char> l = new List<char>(s.ToCharArray());
		int ind = l.Count;
		int start = 0;
		
		if (s.IndexOf("-") == 0)
		{
			start = 1;
		}
		
		while (ind - 3 > start)
        {
			ind -= 3;
			l.Insert(ind, ',');
		}
		return new string(l.ToArray());
		
	}

	/// <summary>
	/// time is in tenths of a second, 600 per minute and 10 per second, and integer division
	/// already truncates. A literal 0 follows the tenths, so 754 gives 01:15:40; minutes are not
	/// capped at two digits.
	/// </summary>
	public static string timify(int time)
    {
		int minutes = Mathf.FloorToInt(time / 600);
		int seconds = Mathf.FloorToInt((time % 600) / 10);
		int tenths  = Mathf.FloorToInt((time % 600) % 10);
		
		string minutesS = minutes.ToString();
		string secondsS = seconds.ToString();
		string tenthsS  = tenths .ToString();
		
		if (minutes < 10)
		{
			minutesS = "0" + minutes;
		}
		if (seconds < 10)
		{
			secondsS = "0" + seconds;
		}
		
		
		return minutesS + ":" + secondsS + ":" + tenthsS + "0";
	}
	

	protected virtual void onHighlight(bool instant)
    {
		// UIReaction components on the same object also set intercepted in their own handlers with
		// the same names.
		intercepted = ClassReactions.onReaction(UI_Class, ReactionTrigger.Highlight, gameObject, instant);
	}
	
	protected virtual void onUnhighlight(bool instant)
    {
		intercepted = ClassReactions.onReaction(UI_Class, ReactionTrigger.Unhighlight, gameObject, instant);
	}
	
	private void onSelect(bool instant)
    {
		intercepted = ClassReactions.onReaction(UI_Class, ReactionTrigger.Select, gameObject, instant);
	}
	
	private void onUnselect(bool instant)
    {
		intercepted = ClassReactions.onReaction(UI_Class, ReactionTrigger.Unselect, gameObject, instant);
	}
	
	private void onShow(bool instant)
    {
		intercepted = ClassReactions.onReaction(UI_Class, ReactionTrigger.Show, gameObject, instant);
	}
	
	private void onHide(bool instant)
    {
		intercepted = ClassReactions.onReaction(UI_Class, ReactionTrigger.Hide, gameObject, instant);
	}
}
