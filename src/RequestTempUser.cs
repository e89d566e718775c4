// Request to the game server: creates a real user from the local temporary user's data and queued PopRequests (built by PopUserManager.GenerateTempUserSendData), with its SNS account, friends and inviters.
using System.Collections.Generic;

public class RequestTempUser : UserUploadRequest
{
	public int snsType;
	public string snsAccount;
	public string snsName;
	public string snsIcon;
	public List<string> friends;
	public List<string> inviters;
}
