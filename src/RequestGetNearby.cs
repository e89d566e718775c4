// Request to the game server: asks for players near the user.

public class RequestGetNearby : Request
{
	public int userId;

	public RequestGetNearby(int userId)
	{
		this.userId = userId;
	}
}
