// Request to the game server: asks a player, named by an id shared through SNS, to become a friend.

public class RequestAddSnsFriends : Request
{
	public int userId;
	public int friendUserId;

	public RequestAddSnsFriends(int userId, int friendUserId)
	{
		this.userId = userId;
		this.friendUserId = friendUserId;
	}
}
