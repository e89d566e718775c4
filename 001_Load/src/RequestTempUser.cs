// Request to the game server: creates a user from the local temporary user's data (built by PopUserManager.GenerateTempUserSendData), with its SNS account, friends and inviters.
using System.Collections.Generic;

public class RequestTempUser : Request
{
	public int snsType;
	public string snsAccount;
	public string snsName;
	public string snsIcon;
	public List<string> friends;
	public List<string> inviters;
}
