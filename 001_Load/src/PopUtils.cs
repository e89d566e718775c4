// Small helpers of the game: times in milliseconds since 1970 and item types to and from their names.
using System;
using System.Collections.Generic;

namespace PopFish
{
	public static class PopUtils
	{
		static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		static readonly Dictionary<ItemType, string> itemNames = new Dictionary<ItemType, string>
		{
			{ ItemType.Seed, "seed" },
			{ ItemType.Live, "live" },
			{ ItemType.NoLimitLives, "NoLimitLives" },
			{ ItemType.Stamina, "stamina" },
			{ ItemType.Rainbow, "rainbow" },
			{ ItemType.Drill, "spoon" },
			{ ItemType.Cleaner, "cleaner" },
			{ ItemType.Bucket, "bucket" },
			{ ItemType.Brush, "brush" },
		};

		public static long GetCurrentTimeInMillis()
		{
			return DateTime.Now.ConvertDateTimeLong();
		}

		public static long ConvertDateTimeLong(this DateTime time)
		{
			return (long)(time.ToUniversalTime() - epoch).TotalMilliseconds;
		}

		public static DateTime ConvertLongDateTime(this long time)
		{
			return epoch.AddMilliseconds(time).ToLocalTime();
		}

		public static ItemType ConvertItemType(string itemString)
		{
			foreach (KeyValuePair<ItemType, string> pair in itemNames)
			{
				if (pair.Value == itemString)
				{
					return pair.Key;
				}
			}
			return default(ItemType);
		}

		public static string ConvertItemTypeString(this ItemType itemType)
		{
			string itemString;
			if (itemNames.TryGetValue(itemType, out itemString))
			{
				return itemString;
			}
			return string.Empty;
		}

		// The lives a stamina item of the bag gives.
		public static int GetItemLives(ItemType itemType)
		{
			return itemType == ItemType.Stamina ? 1 : 0;
		}

		public static bool CanBeTargetedByBooster(Slot slot, ItemType booster)
		{
			throw new NotImplementedException();
		}
	}
}
