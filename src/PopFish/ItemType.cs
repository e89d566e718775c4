// The kinds of items a player holds, numbered as the server counts them.
namespace PopFish
{
	public enum ItemType
	{
		Seed = 1,
		Live = 2,
		NoLimitLives = 3,
		Stamina = 4,
		Rainbow = 11,
		Drill = 12,
		Cleaner = 13,
		Bucket = 14,
		Brush = 15,
	}
}
