// One part of the prize wheel: the item type and count it gives.
using System;

namespace PopFish
{
	[Serializable]
	public class WheelItem
	{
		public int wheelId;
		public int itemType;
		public int itemCount;
	}
}
