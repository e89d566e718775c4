// Request to the game server: asks for the user's friend-request messages.

public class RequestGetMessage : Request
{
	public int userId;

	public RequestGetMessage(int userId)
	{
		this.userId = userId;
	}
}
