// A gift on the map for finishing a level: its GiftUnlock.GiftType and item counts keyed by item type number.
using System;
using System.Collections.Generic;

namespace RalbeVo
{
	[Serializable]
	public class MapGift
	{
		public int level;
		public int type;
		public Dictionary<string, int> gifts = new Dictionary<string, int>();
	}
}
