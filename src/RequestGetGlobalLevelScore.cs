// Request to the game server: asks for a page of the world ranking on one level.

public class RequestGetGlobalLevelScore : Request
{
	public int level;
	public int start;
	public int count;

	public RequestGetGlobalLevelScore(int level, int start, int count)
	{
		this.level = level;
		this.start = start;
		this.count = count;
	}
}
