// Request to the game server: looks up a player by user id.

public class RequestFindUser : Request
{
	public int findUserId;

	public RequestFindUser(int findUserId)
	{
		this.findUserId = findUserId;
	}
}
