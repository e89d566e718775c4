// Builds the store that the scene Game held: the store's assistants with the goods diamonds buy, and the Store page
// (gift, item and diamond tabs; the diamond packs with their prices and unlimited-lives hours; the items with their
// prices and counts), opened by the store button on the map.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class StorePages
{
	// The diamond packs bought with money, as the store's price table names them.
	const string Pack = "com.jallaza.pub.pops0";
	static readonly int[] PackDiamonds = { 30, 160, 345, 720, 1870, 4025 };

	public static void Build(Transform ui)
	{
		BerryStoreAssistant store = SceneKit.Make<BerryStoreAssistant>("BerryStore", ui);
		store.gameObject.AddComponent<SpineSDKPayMgr>();
		// What diamonds buy: the id Purchase takes, the diamonds it costs and how many it gives.
		store.items = new List<BerryStoreAssistant.ItemInfo>
		{
			Good("live", 12, 5), Good("move", 9, 5), Good("rainbow", 15, 1), Good("spoon", 10, 1),
			Good("cleaner", 10, 1), Good("bucket", 8, 1), Good("brush", 8, 1),
		};
		SceneKit.content.GetComponent<PopSettingAssistant>().iapUnlimitedStaminaTimes = new List<PopSettingAssistant.IapUnlimitedStaminaTime>
		{
			new PopSettingAssistant.IapUnlimitedStaminaTime { iap = Pack + 5, time = 24 },
			new PopSettingAssistant.IapUnlimitedStaminaTime { iap = Pack + 6, time = 48 },
		};

		GameObject page = SceneKit.Panel("Store", ui, "Store", "NetWaiting", "NetOff");
		SceneKit.Make<ItemCounter>("Diamonds", page.transform).itemId = "seed";
		StoreTogglePanel tabs = page.AddComponent<StoreTogglePanel>();
		Transform toggles = SceneKit.Make("Tabs", page.transform).transform;
		ToggleGroup group = toggles.gameObject.AddComponent<ToggleGroup>();
		foreach (string tab in new[] { "gift", "item", "gold" })
		{
			string name = char.ToUpper(tab[0]) + tab.Substring(1);
			Toggle toggle = SceneKit.Make<Toggle>(name, toggles);
			toggle.group = group;
			SceneKit.Set(tabs, tab + "Toggle", toggle);
			SceneKit.Set(tabs, tab + "Panel", SceneKit.Make(name + "Panel", page.transform, false));
		}
		Transform items = page.transform.Find("ItemPanel");
		foreach (BerryStoreAssistant.ItemInfo item in store.items.GetRange(2, 5))
		{
			string id = item.id;
			Transform good = SceneKit.Make(id, items).transform;
			SceneKit.Label("Price", SceneKit.Button("Buy", good, () => Buy(id)).transform, item.coinNum.ToString());
			SceneKit.Make<ItemCounter>("Count", good).itemId = id;
		}
		Transform gold = page.transform.Find("GoldPanel");
		for (int i = 1; i <= 6; i++)
		{
			BerryStorePurchaserIAP purchaser = SceneKit.Make<BerryStorePurchaserIAP>("Pack" + i, gold);
			purchaser.purchaseButton = SceneKit.Make<Button>("Buy", purchaser.transform);
			purchaser.price = SceneKit.Label("Price", purchaser.purchaseButton.transform);
			purchaser.productIdifier = Pack + i;
			purchaser.goodId = "seed";
			purchaser.goodCount = PackDiamonds[i - 1];
			SceneKit.Label("Diamonds", purchaser.transform, purchaser.goodCount.ToString());
			SceneKit.Label("UnlimitedLife", purchaser.transform).gameObject.AddComponent<UnlimitedLifeLabel>().iap = Pack + i;
		}
		SceneKit.Button("Close", page.transform, () => UIAssistant.main.ShowPreviousPage());
		SceneKit.Button("StoreButton", ui.Find("Map"), () => UIAssistant.main.ShowPage("Store"));
		// Diamonds for a life when none is left, and for moves when a level is lost (the level then plays on).
		SceneKit.Button("Buy", ui.Find("NotEnoughLives"), () => Buy("live"));
		SceneKit.Button("Continue", ui.Find("YouLose"), () =>
		{
			Action done = () => store.onPurchaseSuccess = store.onPurchaseFailed = delegate { };
			store.onPurchaseSuccess = () => { done(); PopSessionAssistant.main.Continue(store.GetItemByID("move").itemNum); };
			store.onPurchaseFailed = done;
			if (Buy("move") != 0) done();
		});
	}

	static BerryStoreAssistant.ItemInfo Good(string id, int diamonds, int count)
	{
		return new BerryStoreAssistant.ItemInfo { name = id, id = id, coinNum = diamonds, itemNum = count };
	}

	// Spends diamonds on one of the store's goods (BerryStoreAssistant.Purchase): a store, life or continue button.
	public static int Buy(string id)
	{
		BerryStoreAssistant.ItemInfo item = BerryStoreAssistant.main.GetItemByID(id);
		return BerryStoreAssistant.main.Purchase(item.coinNum, item.id, item.itemNum);
	}
}
