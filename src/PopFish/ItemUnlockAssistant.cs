// Holds the booster unlocks of the map and finds the one of a level.
using System.Collections.Generic;
using UnityEngine;

namespace PopFish
{
	public class ItemUnlockAssistant : MonoBehaviour
	{
		public static ItemUnlockAssistant main;

		public List<ItemUnlock> itemUnlocks = new List<ItemUnlock>();

		void Awake()
		{
			main = this;
		}

		public ItemUnlock FindUnlockItem(int level)
		{
			return itemUnlocks.Find(x => x.level == level);
		}
	}
}
