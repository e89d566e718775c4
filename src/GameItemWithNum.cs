// An item name with a count: one gift, reward or prize.
using System;

[Serializable]
public class GameItemWithNum
{
	public string itemId;
	public int itemNum;

	public GameItemWithNum()
	{
	}

	public GameItemWithNum(string itemId, int itemNum)
	{
		this.itemId = itemId;
		this.itemNum = itemNum;
	}
}
