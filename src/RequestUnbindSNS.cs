// Request to the game server: unbinds the user's SNS account (uniqueCode: the unique code the device holds).

public class RequestUnbindSNS : Request
{
	public string uniqueCode;
	public int userId;

	public RequestUnbindSNS(string uniqueCode, int userId)
	{
		this.uniqueCode = uniqueCode;
		this.userId = userId;
	}
}
