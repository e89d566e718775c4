// Request to the game server: creates a user for a platform account, with its SNS account, friends and inviters.
using System.Collections.Generic;

public class RequestNewUser : Request
{
	public string huId;
	public int snsType;
	public string snsName;
	public string snsIcon;
	public string snsAccount;
	public List<string> friends;
	public List<string> inviters;

	public RequestNewUser(string huId, int snsType, string snsName, string snsIcon, string snsAccount, List<string> friends, List<string> inviters)
	{
		this.huId = huId;
		this.snsType = snsType;
		this.snsName = snsName;
		this.snsIcon = snsIcon;
		this.snsAccount = snsAccount;
		this.friends = friends;
		this.inviters = inviters;
	}
}
