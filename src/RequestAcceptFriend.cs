// Request to the game server: accepts the friend request in one of the user's messages.

public class RequestAcceptFriend : Request
{
	public int userId;
	public int mailId;

	public RequestAcceptFriend(int userId, int mailId)
	{
		this.userId = userId;
		this.mailId = mailId;
	}
}
