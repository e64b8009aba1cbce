/*
 * Shows the item's current description in this object's text mesh, refreshing on instantUpdate and
 * after each purchase.
 */
using UnityEngine;

public class ShopItem_description : MonoBehaviour, IShopItem_component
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
		text.text = item.currentDescription;
		text.Commit();
	}
	
	void onBought()
	{
		instantUpdate();
	}
}
