/*
 * Writes the next level's price, grouped by UI.spacify (1500 becomes 1,500), or MAX when
 * currentPrice is -1.
 */
using UnityEngine;

public class ShopItem_price : MonoBehaviour, IShopItem_component
{
	ShopItem item;
	tk2dTextMesh text;
	
	public void init(ShopItem item)
	{
		this.item = item;
		text = GetComponent<tk2dTextMesh>();
		
		item.caller.Listen("bought", onBought);
		item.caller.Listen("instantUpdate", instantUpdate);
	}
	
	void instantUpdate()
	{
		if (item.currentPrice == -1)
        {
			text.text = "MAX";
        }
        else
        {
			text.text = UI.spacify(item.currentPrice);
		}
		text.Commit();
	}
	
	void onBought()
	{
		instantUpdate();
	}
}
