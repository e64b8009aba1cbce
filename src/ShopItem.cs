/*
 * One purchasable upgrade. Its level is read by reflection from the UpgradeStats field named by
 * type, and prices[level] is the cost of the next level, so a level equal to prices.Length means
 * fully upgraded. Child components implementing IShopItem_component receive init(this) and then
 * listen on this item's caller for canBeBought, cannotBeBought, bought and instantUpdate. The
 * global updateShop and checkCanBeBought broadcasts from Master re-read the level and refresh
 * those components.
 */
using UnityEngine;
using System.Linq;
using System.Reflection;

public class ShopItem : MonoBehaviour
{
	public int level = 0;
	public string type;
	public Caller caller;
	public int[] prices;
	public string title;
	[SerializeField]
	public string[] description;
	
	FieldInfo field;
	
	Timeline anim, animInside;
	
	float startingZ;
	
	public static int numNotBought = 0;
	
	void Awake()
	{
		// The caller is created in Awake so it exists before Start, where the child components
		// subscribe to it through init.
		caller = new Caller();
		startingZ = transform.localPosition.z;
	}
	
	void Start()
	{
		anim = GetComponent<Timeline>();
		animInside = transform.FindChild("shop_item_symb").GetComponent<Timeline>();
		
		Master.caller.Listen("checkCanBeBought", canBeBought);
		Master.caller.Listen("updateShop", onUpdateShop);
		
		tk2dTextMesh titleT = transform.FindChild("shop_item_symb/title").GetComponent<tk2dTextMesh>();
		tk2dTextMesh descrT = transform.FindChild("shop_item_symb/description").GetComponent<tk2dTextMesh>();
		
		titleT.text = title;
		titleT.Commit();
		
		MonoBehaviour[] behaviours = GetComponentsInChildren<MonoBehaviour>();
		
		// Collects every MonoBehaviour on this object or its children that implements
		// IShopItem_component.
		IShopItem_component[] components = (from a in behaviours
			where a.GetType().GetInterfaces().Any(k => k == typeof(IShopItem_component))
			select (IShopItem_component) a).ToArray();
		
		foreach (IShopItem_component component in components)
        {
			component.init(this);
        }
		
		// type must name an int field of UpgradeStats. description is indexed by level up to
		// prices.Length, so it needs one more entry than prices: 3 prices mean levels 0 to 3 and 4
		// descriptions.
		field = typeof(UpgradeStats).GetField(type);
		level = (int)field.GetValue(Master.stats.upgradeStats);
		
		descrT.text = description[level];
		descrT.Commit();
		
		// Pushes the initial state to the components, then hides the flash and glow sprites.
		caller.Call("instantUpdate");
		setFlashVisible(false);
	}
	
	void setFlashVisible(bool val)
    {
		transform.FindChild("flash").renderer.enabled = val;
		foreach(tk2dSprite sprite in transform.FindChild("missionGlow").GetComponentsInChildren<tk2dSprite>())
        {
			sprite.renderer.enabled = val;
        }
	}
	
	void onUpdateShop()
	{
		level = (int)field.GetValue(Master.stats.upgradeStats);
		
		updateCanBeBought();
		caller.Call("instantUpdate");
	}
	
	public void highlight()
    {
		anim.Play("select");
		animInside.Play("select");
		
		Vector3 pos = transform.localPosition;
		// Highlighting lowers z by 5 from the value saved in Awake; unhighlighting restores it.
		pos.z = startingZ - 5f;
		transform.localPosition = pos;
	}
	
	/// <summary>
	/// The instant variants call Stop with the opposite label instead of Play.
	/// </summary>
	public void highlightInstant()
	{
		anim.Stop("unselect");
		animInside.Stop("unselect");
		
		Vector3 pos = transform.localPosition;
		pos.z = startingZ - 5f;
		transform.localPosition = pos;
	}
	
	public void unhighlight()
	{
		anim.Play("unselect");
		animInside.Play("unselect");
		
		Vector3 pos = transform.localPosition;
		pos.z = startingZ;
		transform.localPosition = pos;
	}
	
	public void unhighlightInstant()
	{
		anim.Stop("select");
		animInside.Stop("select");
		
		Vector3 pos = transform.localPosition;
		pos.z = startingZ;
		transform.localPosition = pos;
	}
	
	public void updateCanBeBought()
    {
		// With prices {100, 250}, levels 0 and 1 are buyable and level 2 is maxed.
		if (level == prices.Length)
        {
			maxLevel();
		}
		else
        {
			if (prices[level] <= Master.stats.golds)
            {
				caller.Call("canBeBought");
            }
            else
            {
				caller.Call("cannotBeBought");
            }
        }
	}
	
	/// <summary>
	/// -1 marks the maximum level; ShopItem_price shows MAX for it.
	/// </summary>
	public int currentPrice
    {
		get
        {
			if (level == prices.Length)
            {
				return -1;
            }
			
			return prices[level];
        }
    }
	
	public string currentDescription
    {
		get
        {
			return description[level];
        }
    }
	
	protected virtual void maxLevel()
    {
		caller.Call("cannotBeBought");
	}
	
	/// <summary>
	/// Handles Master's checkCanBeBought broadcast: counts every non-maxed item into numNotBought
	/// and, when the next level is affordable, raises Shop.somethingCanBeBought.
	/// </summary>
	public void canBeBought()
    {
		if (level != prices.Length)
        {
			++numNotBought;
			
			if (prices[level] <= Master.stats.golds)
            {
				string pageName = UI.getParent(gameObject).name;
				Shop.sectionCanBeBought(pageName);
				Shop.somethingCanBeBought = true;
				
				// Items whose parent UI is not named quests also mark the shop section.
				if (pageName != "quests")
					Shop.sectionCanBeBought("shop");
            }
        }
    }
	
	public void select()
    {
        buy();
    }
	
	public void buy()
    {
		if (this.level == prices.Length)
        {
			maxUpgradeFeedback();
			return;
		}
		
		if (prices[level] <= Master.stats.golds)
        {
			AudioController.Play("ingame_loot_01");
			// Gold is spent and the stat incremented before updateShop is broadcast, so listeners
			// read the new level.
			Master.stats.golds -= prices[level];
			
			field.SetValue(Master.stats.upgradeStats, (int)field.GetValue(Master.stats.upgradeStats) + 1);
			level = (int)field.GetValue(Master.stats.upgradeStats);
			caller.Call("bought");
			// numNotBought is zeroed just before the recount in checkIfSomethingCanBeBought; if it
			// stays 0, no listening item is below its maximum and the allBought mission advances.
			numNotBought = 0;
			Master.caller.Call("updateShop");
			Shop.checkIfSomethingCanBeBought();
			
			buyFeedback();
			
			if (numNotBought == 0)
				MissionMaster.incrementMission("allBought", 1);
			
			StatsCentral.save();
		}
        else
        {
			cantBuyFeedback();
		}
	}
	
	/// <summary>
	/// The feedback hooks are empty here, for subclasses to override.
	/// </summary>
	protected virtual void maxUpgradeFeedback()
    {
	}
	
	protected virtual void buyFeedback()
    {
	}
	
	protected virtual void cantBuyFeedback()
    {
	}
}
