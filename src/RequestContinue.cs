// Request to the game server: buys extra moves with diamonds to continue a level.

public class RequestContinue : Request
{
	public int userId;

	public RequestContinue(int userId)
	{
		this.userId = userId;
	}
}
