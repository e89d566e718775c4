// Request to the game server: asks whether this build of the game needs an update.

public class RequestCheckVersion : Request
{
	public int build;

	public RequestCheckVersion(int build)
	{
		this.build = build;
	}
}
