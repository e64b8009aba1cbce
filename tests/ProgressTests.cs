/*
 * Tests saving and loading of stats and missions, shop purchases and achievement progress. Item
 * finds a shop item by type plus "Item", and Text reads a child text mesh by path. Saves write the
 * PlayerPrefs strings "default" and "missions" at once and PlayerPrefs.json three frames later.
 * Host.Restart starts the program anew and calls the named method, such as Loaded, to check what a
 * fresh start reads back. Loaded and AchievementLoaded carry no [Fact] attribute.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests
{
	static ShopItem Item(string type) { return UI.getItem(type + "Item").GetComponent<ShopItem>(); }
	static string Text(ShopItem item, string path) { return item.transform.FindChild(path).GetComponent<tk2dTextMesh>().text; }
	static MissionVO Achievement() { return MissionMaster.getAchievement("Fully Equipped"); }

	[Fact]
	public void FreshStatsStartWithTheProgramAndUpdateStatsIsCalled()
	{
		if (Host.Outside(this)) return;
		Host.Start();
		// The listener is attached after 142 frames, and exactly one updateStats call follows in
		// the next two.
		Host.Do("wait 142");
		int updates = 0;
		Master.caller.Listen("updateStats", () => updates++);
		Host.Do("wait 2");
		Assert.Equal(1, updates);
		Assert.Same(StatsCentral.instance.GetComponent<GameStats>(), Master.stats);
		Assert.Same(StatsCentral.instance.GetComponent<SessionStats>(), Master.stats.sessionStats);
		Assert.Equal(0, Master.stats.golds);
		// With fresh stats, dash at level 0 costs 100.
		Assert.Equal("100", Text(Item("dash"), "price"));
	}

	[Fact]
	public void SaveWritesPrefsAtOnceAndTheDiskTwoTicksLaterAndTheNextStartLoadsIt()
	{
		if (Host.Outside(this)) return;
		Host.Start();
		Host.Do("wait 150");
		Master.stats.golds = 777;
		Master.stats.upgradeStats.jump = 1;
		// Saving keeps the same SessionStats component attached to the stats.
		StatsCentral.save();
		Assert.Contains("777", PlayerPrefs.GetString("default"));
		Assert.Same(StatsCentral.instance.GetComponent<SessionStats>(), Master.stats.sessionStats);
		// The disk file is still absent after two frames and appears on the third.
		Host.Do("wait 2");
		Assert.False(File.Exists("PlayerPrefs.json"));
		Host.Do("wait 1");
		Assert.True(File.Exists("PlayerPrefs.json"));
		Host.Restart(this, nameof(Loaded));
	}

	public void Loaded()
	{
		Host.Start();
		Host.Do("wait 150");
		Assert.Equal(777, Master.stats.golds);
		Assert.Equal(1, Master.stats.upgradeStats.jump);
		Assert.Same(StatsCentral.instance.GetComponent<GameStats>(), Master.stats);
		// After the reload, jump at level 1 is priced 300.
		Assert.Equal("300", Text(Item("jump"), "price"));
	}

	[Fact]
	public void ResetSavePutsFreshStatsAndMissionsInPlaceAndSavesBoth()
	{
		if (Host.Outside(this)) return;
		Host.Start();
		Host.Do("wait 150");
		Master.stats.golds = 50;
		Master.stats.upgradeStats.dash = 2;
		MissionMaster.incrementMission("allBought", 1);
		// Resetting puts golds, upgrades and the achievement back to zero. It writes both
		// PlayerPrefs strings at once, with missionStatus=1 standing for
		// MissionStatus.achievement. The file follows later.
		FPI.instance.resetSave(null);
		Assert.Equal(0, Master.stats.golds);
		Assert.Equal(0, Master.stats.upgradeStats.dash);
		Assert.Equal(0, Achievement().advancement);
		Assert.Equal(MissionStatus.achievement, Achievement().missionStatus);
		Assert.Equal("[id=Fully Equipped,advancement=0,missionStatus=1]", PlayerPrefs.GetString("missions"));
		Assert.Contains("\"golds\":0", PlayerPrefs.GetString("default"));
		Host.Do("wait 3");
		Assert.True(File.Exists("PlayerPrefs.json"));
	}

	[Fact]
	public void ThePadReachesAShopItemThatShowsItsLevelBuysWithEnoughGoldsAndStopsAtTheTop()
	{
		if (Host.Outside(this)) return;
		Host.Start();
		Host.Do("wait 150");
		Master.stats.golds = 500;
		UI.getPage("shop").show(false, false);
		Assert.True(UI.getItem("armory").activeSelf);
		ShopItem dash = Item("dash");
		Assert.Equal("Dash", Text(dash, "shop_item_symb/title"));
		Assert.Equal("Dash level 1", Text(dash, "shop_item_symb/description"));
		Assert.Equal("100", Text(dash, "price"));
		Assert.Equal(1f, dash.transform.FindChild("canBuy").GetComponent<tk2dSprite>().color.a);

		Host.Do("wait 10");
		// Right, down, then left from the page's start lands on the dash item.
		Host.Stick(1, "LX", 1);
		Host.Stick(1, "LY", -1);
		Host.Stick(1, "LX", -1);
		Assert.Same(dash.GetComponent<ShopItem_button>(), UI.getItem("shop").GetComponent<ControllerPage>().selectedButton);
		// Dash prices run 100, then 250, then 1,200, and show MAX at level 3. 500 golds become
		// 400, then 150, and a third tap fails because 150 is below 1,200.
		Host.Tap(1, "O");
		Assert.Equal(400, Master.stats.golds);
		Assert.Equal(1, Master.stats.upgradeStats.dash);
		Assert.Equal("250", Text(dash, "price"));
		Assert.Equal("Dash level 2", Text(dash, "shop_item_symb/description"));
		// The bar is clipped to one third at level 1 of 3.
		Assert.Equal(1f / 3f, dash.transform.FindChild("progress/bar").GetComponent<tk2dClippedSprite>().clipTopRight.x, 3);
		tk2dSprite pic = dash.transform.FindChild("pic").GetComponent<tk2dSprite>();
		Assert.Equal(pic.GetSpriteIdByName("shop_dash_001"), pic.spriteId);
		Assert.Contains("\"dash\":1", PlayerPrefs.GetString("default"));

		Host.Tap(1, "O");
		Assert.Equal(150, Master.stats.golds);
		Assert.Equal("1,200", Text(dash, "price"));
		Host.Tap(1, "O");
		Assert.Equal(150, Master.stats.golds);
		Assert.Equal(0f, dash.transform.FindChild("canBuy").GetComponent<tk2dSprite>().color.a);

		Master.stats.golds = 2000;
		dash.buy();
		Assert.Equal("MAX", Text(dash, "price"));
		Assert.Equal(3, Master.stats.upgradeStats.dash);
		// A buy at the top level changes nothing, so golds stay at 800 and the achievement stays
		// at 0.
		dash.buy();
		Assert.Equal(800, Master.stats.golds);
		Assert.Equal(0, Achievement().advancement);

		Item("jump").buy();
		Assert.Equal(0, Achievement().advancement);
		// Jump tops out after two buys. With both items at the top, the achievement completes and
		// nothing is left to buy.
		Item("jump").buy();
		Assert.Equal(MissionStatus.completed, Achievement().missionStatus);
		Assert.False(Shop.somethingCanBeBought);
	}

	[Fact]
	public void BuyabilityCountsItemsBelowTheTopAndAffordableOnes()
	{
		if (Host.Outside(this)) return;
		Host.Start();
		Host.Do("wait 150");
		// With 90 golds something is affordable, but with 70 nothing is.
		Master.stats.golds = 90;
		Shop.checkIfSomethingCanBeBought();
		Assert.True(Shop.somethingCanBeBought);
		Master.stats.golds = 70;
		// The counter is zeroed first, so it reflects only this check, which finds 2 items below
		// the top.
		ShopItem.numNotBought = 0;
		Shop.checkIfSomethingCanBeBought();
		Assert.False(Shop.somethingCanBeBought);
		Assert.Equal(2, ShopItem.numNotBought);
		Master.stats.upgradeStats.jump = 2;
		Master.caller.Call("updateShop");
		// currentPrice -1 marks jump at its top level, which leaves a single item below the top.
		Assert.Equal(-1, Item("jump").currentPrice);
		ShopItem.numNotBought = 0;
		Shop.checkIfSomethingCanBeBought();
		Assert.Equal(1, ShopItem.numNotBought);
	}

	[Fact]
	public void AchievementsAreRegisteredAdvancedCompletedAndLoadedBack()
	{
		if (Host.Outside(this)) return;
		Host.Start();
		Host.Do("wait 150");
		AchievementStripe stripe = UI.getItem("achievements").transform.FindChild("allBoughtStripe").GetComponent<AchievementStripe>();
		Assert.Same(Achievement(), stripe.slot.mission);
		// The stripe starts at "0/1", and a mission id other than allBought leaves it unchanged.
		Assert.Equal("0/1", stripe.slot.progress);
		MissionMaster.incrementMission("somethingElse", 1);
		Assert.Equal(0, Achievement().advancement);
		MissionMaster.incrementMission("allBought", 1);
		Assert.True(stripe.slot.completed);
		// A second increment keeps advancement at 1. The missions string already holds the
		// completed status, missionStatus=2.
		MissionMaster.incrementMission("allBought", 1);
		Assert.Equal(1, Achievement().advancement);
		Assert.Equal("[id=Fully Equipped,advancement=1,missionStatus=2]", PlayerPrefs.GetString("missions"));
		StatsCentral.save();
		Host.Do("wait 3");
		Host.Restart(this, nameof(AchievementLoaded));
	}

	public void AchievementLoaded()
	{
		Host.Start();
		Host.Do("wait 150");
		Assert.Equal(MissionStatus.completed, Achievement().missionStatus);
		Assert.True(UI.getItem("achievements").transform.FindChild("allBoughtStripe").GetComponent<AchievementStripe>().slot.completed);
	}
}
