// Request to the game server: creates a user for a platform account, with its SNS account, friends and inviters.
using System.Collections.Generic;

public class RequestNewUser : SnsAccountRequest
{
	public string huId;

	public RequestNewUser(string huId, int snsType, string snsName, string snsIcon, string snsAccount, List<string> friends, List<string> inviters)
		: base(snsType, snsName, snsIcon, snsAccount, friends, inviters)
	{
		this.huId = huId;
	}
}
