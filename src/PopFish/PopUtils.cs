// Small helpers of the game: times in milliseconds since 1970, item types to and from their names, the cells a booster takes.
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

		/// <summary>
		/// Whether a booster takes the tapped cell: the cleaner any cell (its column), the drill a cell
		/// with something its hit reaches, the bucket and the brush a cube of a colour that no appendix
		/// protects (the brush only a chip of the chips table, which it replaces by the same chip in
		/// another colour).
		/// </summary>
		public static bool CanBeTargetedByBooster(Slot slot, ItemType booster)
		{
			if (booster == ItemType.Cleaner)
			{
				return true;
			}
			if (booster == ItemType.Drill)
			{
				return FieldAssistant.main.IsSlotCanCrush(slot.x, slot.y, false, true) != -1;
			}
			Chip chip = slot.GetChip();
			AppendixInterface appendix = slot.GetAppendix();
			return chip && chip.GetColor() >= 0 && !(appendix && appendix.ProtectColor())
				&& (booster != ItemType.Brush || PopSessionAssistant.main.chips.Contains(PopSessionAssistant.GetElementData(chip.id)));
		}
	}
}
