// Stand-in for the Soomla store library (Soomla, Soomla.Store): the store asset types the game declares its goods with.
namespace Soomla
{
	public abstract class SoomlaEntity
	{
		public string ID;
		public string Name;
		public string Description;
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		/// <summary>
		/// Keeps the product id and price itself, where Soomla's PurchaseWithMarket wraps them in a
		/// MarketItem.
		/// </summary>
		public string ProductId;
		public double Price;
		public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
	}

	public class VirtualCurrency : SoomlaEntity { }
	public class VirtualCurrencyPack : SoomlaEntity { }
	public class VirtualCategory : SoomlaEntity { }

	public abstract class VirtualGood : SoomlaEntity
	{
		public PurchaseType PurchaseType;
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
		{
			Name = name; Description = description; ID = itemId; PurchaseType = purchaseType;
		}
	}

	public class MarketItem
	{
		public string ProductId;
		public string MarketPriceAndCurrency;
		public string MarketDescription;
		public string MarketCurrencyCode;
	}
}
