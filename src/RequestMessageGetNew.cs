// Request to the game server: asks for the chat messages not yet fetched.

public class RequestMessageGetNew : Request
{
	public int userId;

	public RequestMessageGetNew(int userId)
	{
		this.userId = userId;
	}
}
