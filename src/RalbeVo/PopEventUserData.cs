// The server's record of a timed event for the player: its levels, collected ones and rewards per level.
using System.Collections.Generic;

namespace RalbeVo
{
	public class PopEventUserData
	{
		public int eventId;
		public long endTime;
		public string levelVar;
		public string rewardCollect;
		public Dictionary<string, Dictionary<string, string>> levelRewards;
	}
}
