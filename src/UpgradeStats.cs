/// <summary>
/// One level per shop item type; a ShopItem reads the field named by its type.
/// </summary>
[System.Serializable]
public class UpgradeStats {
	public int dash;
	public int jump;
}
