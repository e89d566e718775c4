// Request to the game server: asks for the user's friends list.

public class RequestGetFriendsNew : Request
{
	public int userId;

	public RequestGetFriendsNew(int userId)
	{
		this.userId = userId;
	}
}
