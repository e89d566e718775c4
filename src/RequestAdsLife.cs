// Request to the game server: reports a watched ad that rewards lives.

public class RequestAdsLife : Request
{
	public int userId;
	public int timeZone;

	public RequestAdsLife(int userId, int timeZone)
	{
		this.userId = userId;
		this.timeZone = timeZone;
	}
}
