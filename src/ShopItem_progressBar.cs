/*
 * Clips a bar to the fraction of levels bought, level over prices.Length, so 2 of 4 shows half;
 * the float cast avoids integer division.
 */
using UnityEngine;

public class ShopItem_progressBar : MonoBehaviour, IShopItem_component
{
	ShopItem myMaster;
		
	tk2dClippedSprite progressBar;
		
	void Start() { }
		
	public void init(ShopItem item)
	{
		item.caller.Listen("bought", onBought);
		item.caller.Listen("instantUpdate", instantUpdate);
			
		progressBar = GetComponentInChildren<tk2dClippedSprite>();
			
		myMaster = item;
	}

	protected virtual void instantUpdate()
    {
		progressBar.clipTopRight = new Vector2((float)myMaster.level / myMaster.prices.Length, 1f);
	}

	protected virtual void onBought()
    {
		instantUpdate();
	}
}
