/*
 * Button that buys its ShopItem on select by routing to ShopItem.buy; its affordability handlers
 * do nothing.
 */
using UnityEngine;

public class ShopItem_button : Button, IShopItem_component
{
	System.Action act;
	
	public void init(ShopItem item)
	{
		item.caller.Listen("canBeBought", onCanBeBought);
		item.caller.Listen("cannotBeBought", onCannotBeBought);
		
		act = item.buy;
	}
	
	public override void select(bool instant = false)
    {
		act();
	}
	
	void onCannotBeBought()
    {
	}
	
	void onCanBeBought()
    {
	}
}
