// Request to the game server: unbinds the user's SNS account, going back to the account with the given unique code.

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
