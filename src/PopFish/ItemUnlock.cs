// A booster given once when a level is reached: the item, its count, the profile mark that records it and what the popup shows.
using System;

namespace PopFish
{
	[Serializable]
	public class ItemUnlock
	{
		public int level;
		public string item;
		public int itemCount;
		public string unlockMark;
		public string showBooster;
	}
}
