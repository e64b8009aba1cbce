// Stand-in for the progress part of the "UI" scene file: the stats object, the shop with its sections and
// items, and the achievements page.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneFiles
{
	static void ShopScene()
	{
		GameObject stats = Make("StatsCentral", null, typeof(PrefabIdentifier), typeof(GameStats), typeof(SessionStats), typeof(StatsCentral));
		stats.GetComponent<PrefabIdentifier>().Components = new List<string> { "StatsCentral", "GameStats", "SessionStats" };

		Page shop = MakePage("shop", null, typeof(Shop));
		ControllerPage tabs = Controls(shop.gameObject, 7, 0, InputType.None, (InputType.Confirm, "activateSelected"));
		tk2dFontData bold = new tk2dFontData { name = "bold" };
		foreach (string section in new[] { "armory", "quests" })
		{
			SectionButton tab = Make(section + "Tab", shop.transform, section == "armory" ? -100 : 100, 200, typeof(SectionButton)).GetComponent<SectionButton>();
			tab.highlightFont = bold;
			Make("label", tab.transform, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>().font = new tk2dFontData { name = "regular" };
			if (tabs.defaultButton == null) tabs.defaultButton = tab;
			MakePage(section, shop.transform);
		}
		Transform armory = shop.transform.FindChild("armory");
		ShopItem("dash", "Dash", armory, -150, new[] { 100, 250, 1200 });
		ShopItem("jump", "Jump", armory, 150, new[] { 80, 300 });

		Page achievements = MakePage("achievements");
		Make("allBoughtStripe", achievements.transform, typeof(AchievementStripe)).GetComponent<AchievementStripe>().title = "Fully Equipped";
	}

	static void ShopItem(string type, string title, Transform section, float x, int[] prices)
	{
		GameObject go = Make(type + "Item", section, x, 0, typeof(ShopItem), typeof(ShopItem_button));
		Blank(go, 10, ("select", 0), ("unselect", 5));
		ShopItem item = go.GetComponent<ShopItem>();
		item.type = type;
		item.title = title;
		item.prices = prices;
		item.description = new string[prices.Length + 1];
		for (int level = 0; level <= prices.Length; level++)
			item.description[level] = level == prices.Length ? title + " at its best" : title + " level " + (level + 1);
		GameObject symb = Make("shop_item_symb", go.transform);
		Blank(symb, 10, ("select", 0), ("unselect", 5));
		Make("title", symb.transform, typeof(tk2dTextMesh));
		Make("description", symb.transform, typeof(tk2dTextMesh), typeof(ShopItem_description));
		Make("flash", go.transform, typeof(tk2dSprite), typeof(Renderer));
		Make("glow", Make("missionGlow", go.transform).transform, typeof(tk2dSprite), typeof(Renderer));
		Make("price", go.transform, typeof(tk2dTextMesh), typeof(ShopItem_price));
		Make("pic", go.transform, typeof(tk2dSprite), typeof(ShopItem_picture));
		Make("bar", Make("progress", go.transform, typeof(ShopItem_progressBar)).transform, typeof(tk2dClippedSprite));
		GameObject canBuy = Make("canBuy", go.transform, typeof(tk2dSprite), typeof(ShopItem_canBuy));
		Make("frame", canBuy.transform, typeof(tk2dSprite));
	}
}
