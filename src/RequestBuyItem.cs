// Request to the game server: buys one item with diamonds.

public class RequestBuyItem : Request
{
	public int userId;
	public int itemType;

	public RequestBuyItem(int userId, int itemType)
	{
		this.userId = userId;
		this.itemType = itemType;
	}
}
