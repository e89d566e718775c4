// Request to the game server: spins the wheel.

public class RequestPlayWheel : Request
{
	public int userId;
	public int timeZone;

	public RequestPlayWheel(int userId, int timeZone)
	{
		this.userId = userId;
		this.timeZone = timeZone;
	}
}
