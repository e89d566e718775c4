// Request to the game server: declines the friend request in one of the user's messages.

public class RequestDeclineFriend : Request
{
	public int userId;
	public int mailId;

	public RequestDeclineFriend(int userId, int mailId)
	{
		this.userId = userId;
		this.mailId = mailId;
	}
}
