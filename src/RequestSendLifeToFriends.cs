// Request to the game server: sends a life to each of some friends.
using System.Collections.Generic;

public class RequestSendLifeToFriends : Request
{
	public int userId;
	public List<int> friends;

	public RequestSendLifeToFriends(int userId, List<int> friends)
	{
		this.userId = userId;
		this.friends = friends;
	}
}
