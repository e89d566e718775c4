// Request to the game server: sends one chat message.

public class RequestMessageSend : Request
{
	public int userId;
	public string message;

	public RequestMessageSend(int userId, string message)
	{
		this.userId = userId;
		this.message = message;
	}
}
