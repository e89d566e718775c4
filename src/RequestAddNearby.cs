// Request to the game server: asks a nearby (or found) player to become a friend.

public class RequestAddNearby : Request
{
	public int userId;
	public int friendUserId;

	public RequestAddNearby(int userId, int friendUserId)
	{
		this.userId = userId;
		this.friendUserId = friendUserId;
	}
}
