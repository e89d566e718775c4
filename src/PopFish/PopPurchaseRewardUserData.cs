// The server's record of a timed purchase reward: the purchase, its end time and its "type:count" rewards.
namespace PopFish
{
	public class PopPurchaseRewardUserData
	{
		public string iapId;
		public long endTime;
		public string rewards;
	}
}
