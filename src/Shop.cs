/*
 * Shop page that refreshes its items and recomputes whether anything is affordable. On a stats
 * update it broadcasts updateShop and schedules a recheck. On show it also broadcasts
 * updateShopShow and, on the first show only, opens the armory page.
 */
using UnityEngine;

public class Shop : Page
{
	public static bool somethingCanBeBought = false;
	private bool alreadyShown = false;
	
	public static Shop instance;
	
	public override void init()
	{
		Master.caller.Listen("updateStats", onUpdateStats);
		
		base.init();
		
		PuppetMaster.WaitToDo(init2, 2, ActiveState.Generic);
	}
	
	void init2()
    {
    }
	
	void onUpdateStats()
	{
		Master.caller.Call("updateShop");
		PuppetMaster.WaitToDo(checkIfSomethingCanBeBought, 0, "updateStats", ActiveState.Generic);
	}
	
	public override void show(bool overrideGroup = false, bool instant = false)
	{
		base.show(overrideGroup, instant);
		
		Master.caller.Call("updateShop");
		
		checkIfSomethingCanBeBought();
		
		Master.caller.Call("updateShopShow");
		
		if (!alreadyShown)
		{
			alreadyShown = true;
			UI.getPage("armory").show(false, false);
		}
	}
	
	public static void sectionCanBeBought(string pageName)
	{
	}
	
	public static void checkIfSomethingCanBeBought()
	{
		// The flag is reset before broadcasting; ShopItem.canBeBought listeners set it back to
		// true if any item is affordable.
		somethingCanBeBought = false;
		
		Master.caller.Call("checkCanBeBought0");
		Master.caller.Call("checkCanBeBought");
	}
}
