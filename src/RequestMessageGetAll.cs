// Request to the game server: asks for all chat messages.

public class RequestMessageGetAll : Request
{
	public int userId;

	public RequestMessageGetAll(int userId)
	{
		this.userId = userId;
	}
}
