/// <summary>
/// A part of a shop item display, handed its ShopItem when the item starts.
/// </summary>
public interface IShopItem_component {
	void init(ShopItem item);
}
