// Stand-in for the game's server: the daily prize wheel and the rewards of watched ads.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		const long DayMillis = 86400000L;
		const int AdsPerDay = 3;

		// The prize of each user's last spin, until an ad doubles it.
		readonly Dictionary<int, JObject> spins = new Dictionary<int, JObject>();

		// RequestPlayWheel{userId, timeZone} -> PopUserWithDeltaItem: a prize drawn from the wheel items is granted,
		// and the next spin waits for the user's next midnight.
		Reply PlayWheel(JObject r)
		{
			User user = UserOf(r);
			if (Now() <= user.nextWheelTime) throw new RequestError("user " + user.userId + " has spun the wheel today");
			if (wheelItems.Count == 0) throw new RequestError("no wheel items");
			JObject prize = (JObject)wheelItems[random.Next(wheelItems.Count)];
			Grant(user, prize);
			user.timeZone = Int(r, "timeZone");
			user.nextWheelTime = NextMidnight(user.timeZone);
			spins[user.userId] = prize;
			var change = new JObject { [Int(prize, "itemType").ToString()] = Int(prize, "itemCount") };
			return new Reply("PopUserWithDeltaItem", new JObject { ["popUserCore"] = Json(user), ["itemChange"] = change });
		}

		// ReqeustAdsWheel{userId, wheelId} -> PopUser: for an ad, the prize of the user's last spin once more.
		Reply AdsWheel(JObject r)
		{
			User user = UserOf(r);
			if (!spins.TryGetValue(user.userId, out JObject prize) || Int(prize, "wheelId") != Int(r, "wheelId"))
				throw new RequestError("no spin of part " + Int(r, "wheelId") + " to double");
			CountAd(user);
			spins.Remove(user.userId);
			Grant(user, prize);
			return new Reply("PopUser", Json(user));
		}

		// RequestAdsLife{userId, timeZone} -> PopUser: a life for an ad.
		Reply AdsLife(JObject r)
		{
			User user = UserOf(r);
			user.timeZone = Int(r, "timeZone");
			CountAd(user);
			user.stamina += 1;
			return new Reply("PopUser", Json(user));
		}

		void Grant(User user, JObject prize)
		{
			int type = Int(prize, "itemType"), count = Int(prize, "itemCount");
			if (type == 1) user.diamond += count;
			else
			{
				Item item = user.items.Find(i => i.itemType == type);
				if (item == null) user.items.Add(new Item { itemType = type, itemCount = count });
				else item.itemCount += count;
			}
		}

		// Ads are counted against adsRemainingToday; the last of the day sets lastAdsTime to the user's next midnight.
		void CountAd(User user)
		{
			RefillAds(user);
			if (user.adsRemainingToday <= 0) throw new RequestError("user " + user.userId + " has no ads left today");
			user.adsRemainingToday--;
			user.lastAdsTime = user.adsRemainingToday > 0 ? Now() : NextMidnight(user.timeZone);
		}

		// A new day (in the user's time zone) since the last ad, or the end of a closed day, gives the day's ads.
		void RefillAds(User user)
		{
			long now = Now();
			if (Day(now, user.timeZone) > Day(user.lastAdsTime, user.timeZone) || (user.adsRemainingToday <= 0 && now >= user.lastAdsTime))
				user.adsRemainingToday = AdsPerDay;
		}

		static long Day(long millis, int timeZone) { return (millis + timeZone * 3600000L) / DayMillis; }
		static long NextMidnight(int timeZone) { return (Day(Now(), timeZone) + 1) * DayMillis - timeZone * 3600000L; }
	}
}
