// Stand-in for the game's server: the store. Diamonds buy lives, moves and items at the prices of the seed's "store";
// diamond packs (the seed's "iaps") are ordered for Midas, Oppo or Meizu, and an Oppo order the client reports paid is credited once.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>What the store sells for diamonds: its price, and how many (lives filled to, moves, items) it gives.</summary>
	public class Good
	{
		public int price;
		public int count;
	}

	public partial class Server
	{
		// The pack orders started, by order id: the vendor, the pack, and whether it was completed.
		readonly Dictionary<string, (string vendor, string iap, bool paid)> orders = new Dictionary<string, (string, string, bool)>();

		// RequestBuyStamina{userId} -> PopUser: the lives filled for the price of "stamina".
		Reply BuyStamina(JObject r)
		{
			User user = Charge(r, "stamina", out Good good);
			user.stamina = good.count;
			user.staminaTime = Now();
			return new Reply("PopUser", Json(user));
		}

		// RequestContinue{userId} -> PopUser: the price of "continue" paid; the client adds the moves.
		Reply Continue(JObject r)
		{
			return new Reply("PopUser", Json(Charge(r, "continue", out Good _)));
		}

		// RequestBuyItem{userId, itemType} -> PopUser: the items of that type (the store's key is the type's number).
		Reply BuyItem(JObject r)
		{
			int type = Int(r, "itemType");
			User user = Charge(r, type.ToString(), out Good good);
			Item item = user.items.FirstOrDefault(i => i.itemType == type);
			if (item == null) user.items.Add(item = new Item { itemType = type });
			item.itemCount += good.count;
			return new Reply("PopUser", Json(user));
		}

		// The user of the request, charged the price of the good; refused when the good is unknown or the diamonds too few.
		User Charge(JObject r, string name, out Good good)
		{
			User user = UserOf(r);
			if (!Settings.store.TryGetValue(name, out good)) throw new RequestError("the store sells no " + name);
			if (user.diamond < good.price) throw new RequestError("user " + user.userId + " has " + user.diamond + " diamonds, " + name + " costs " + good.price);
			user.diamond -= good.price;
			return user;
		}

		// RequestMidasPayStart{iap}, RequestMeizuStart{meizuId, iap, userId} -> ResponseSyncBackgroud true: the order is started.
		Reply MidasPayStart(JObject r) { Order(r, "Midas"); return new Reply("ResponseSyncBackgroud", true); }
		Reply MeizuStart(JObject r) { Order(r, "Meizu"); return new Reply("ResponseSyncBackgroud", true); }

		// RequestOppoStart{iap} -> OppoSDK.OppoCurrentOrder: the order id, which the client pays through the Oppo SDK.
		Reply OppoStart(JObject r)
		{
			return new Reply("OppoSDK+OppoCurrentOrder", new JObject { ["content"] = Order(r, "Oppo") });
		}

		// RequestOppoComplete{userId, orderId} -> PopUser: the pack's diamonds credited, once an order.
		Reply OppoComplete(JObject r)
		{
			User user = UserOf(r);
			string id = Str(r, "orderId");
			if (!orders.TryGetValue(id, out var order) || order.vendor != "Oppo") throw new RequestError("no Oppo order " + id);
			if (order.paid) throw new RequestError("the order " + id + " is already completed");
			orders[id] = (order.vendor, order.iap, true);
			user.diamond += Settings.iaps[order.iap];
			return new Reply("PopUser", Json(user));
		}

		string Order(JObject r, string vendor)
		{
			string iap = Str(r, "iap");
			if (!Settings.iaps.ContainsKey(iap)) throw new RequestError("no pack " + iap);
			string id = vendor.ToUpperInvariant() + "-" + (orders.Count + 1);
			orders[id] = (vendor, iap, false);
			return id;
		}
	}
}
