/*
 * Recolors the item's child sprites by affordability: when unaffordable, all become transparent;
 * when affordable, the sprite named like this object turns white and the rest turn black.
 */
using UnityEngine;

public class ShopItem_canBuy : MonoBehaviour, IShopItem_component
{
	tk2dSprite[] sprites;
	
	void onCannotBeBought()
	{
		foreach(tk2dSprite spr in sprites)
        {
			spr.color = new Color(1f, 1f, 1f, 0f);
		}
	}
	
	void onCanBeBought()
	{
		foreach(tk2dSprite spr in sprites)
        {
			if (spr.name == this.name)
            {
				spr.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
				spr.color = new Color(0f, 0f, 0f, 1f);
			}
		}
	}
	
	public void init(ShopItem item)
	{
		item.caller.Listen("canBeBought", onCanBeBought);
		item.caller.Listen("cannotBeBought", onCannotBeBought);
		
		sprites = GetComponentsInChildren<tk2dSprite>();
	}
}
