// Request to the game server: asks for the friends' scores on one level.

public class RequestGetFriendsLevelScore : Request
{
	public int userId;
	public int level;

	public RequestGetFriendsLevelScore(int userId, int level)
	{
		this.userId = userId;
		this.level = level;
	}
}
