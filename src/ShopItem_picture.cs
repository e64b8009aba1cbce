/*
 * Shows the item's level as a sprite from a child named pic, or else this object. The sprite name
 * is built from type and level, so type armor at level 2 gives shop_armor_002 and level 12 gives
 * shop_armor_0012.
 */
using UnityEngine;

public class ShopItem_picture : MonoBehaviour, IShopItem_component
{
	tk2dSprite pic;
	ShopItem myMaster;
	
	Holoville.HOTween.Tweener tween;
	
	public void init(ShopItem item)
	{
		item.caller.Listen("bought", onBought);
		item.caller.Listen("instantUpdate", update);
		
		myMaster = item;
		
		var picChild = transform.FindChild("pic");
		if (picChild != null)
			pic = picChild.GetComponent<tk2dSprite>();
		else
			pic = GetComponent<tk2dSprite>();
	}
	
	void destroySprite()
    {
		pic = null;
	}
	
	void newSprite(tk2dSprite sprite)
    {
		pic = sprite;
	}
	
	void onBought()
	{
		animate();
	}
	
	protected virtual void animate()
    {
		// Any previous color tween is killed so repeated purchases restart the flash: the color
		// snaps to white, then fades to black over 0.3 s.
		if (tween != null)
        {
			tween.Kill();
        }
		
		pic.color = new Color(1f, 1f, 1f, 1f);
		update();
		
		tween = Holoville.HOTween.HOTween.To(pic, 0.3f, new Holoville.HOTween.TweenParms().Ease(Holoville.HOTween.EaseType.EaseOutCubic).Prop("color", new Color(0f, 0f, 0f, 1f)));
	}
	
	protected void update()
	{
		if (pic != null)
		{
			pic.spriteId = pic.GetSpriteIdByName("shop_" + myMaster.type + "_00" + myMaster.level);
		}
	}
}
