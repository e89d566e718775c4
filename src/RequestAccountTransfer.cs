// Request to the game server: moves the account with a unique code onto this device's platform account.

public class RequestAccountTransfer : Request
{
	public string uniqueCode;
	public string huId;

	public RequestAccountTransfer(string uniqueCode, string huId)
	{
		this.uniqueCode = uniqueCode;
		this.huId = huId;
	}
}
