// Item numbers that the boosters send in their use requests.
namespace PopFish
{
	public enum PopItemType
	{
		DRILL_REQUEST = 12,
	}
}
