// Request to the game server: buys lives with diamonds.

public class RequestBuyStamina : Request
{
	public int userId;

	public RequestBuyStamina(int userId)
	{
		this.userId = userId;
	}
}
