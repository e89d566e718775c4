/*
 * Gives the Soomla store its asset lists: there are no currencies, packs or categories, and there
 * is one single-use good for each IAP entry on the BerryStoreAssistant singleton, bought through
 * the market by its SKU. GetGoods reads BerryStoreAssistant.main, so that component's Awake must
 * have run first.
 */
using UnityEngine;
using System.Collections.Generic;

using Soomla;
using Soomla.Store;

public class BerryStoreAssets : IStoreAssets {

	public int GetVersion()
	{
		return 7;
	}

	public VirtualCurrency[] GetCurrencies()
	{
		VirtualCurrency [] currencies = new VirtualCurrency[0];
		return currencies;
	}

	public VirtualGood[] GetGoods()
	{
		List<VirtualGood> goodList = new List<VirtualGood>();

		//REAL SHOP THING
		foreach (BerryStoreAssistant.IAP iapInfo in BerryStoreAssistant.main.iaps) {
			// The IAP id is the item id and the SKU is the name, the description is empty, and
			// every good gets the same 1.0 market price.
			goodList.Add(new SingleUseVG(iapInfo.id, string.Empty, iapInfo.sku, new PurchaseWithMarket(iapInfo.sku, 1.0D)));
		}

		return goodList.ToArray();
	}

	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		VirtualCurrencyPack [] packs = new VirtualCurrencyPack[0];	
		return packs;
	}

	public VirtualCategory[] GetCategories()
	{
		VirtualCategory [] categories = new VirtualCategory[0];
		return categories;
	}
}
