// Request to the game server: binds the SNS account the user signed in with, with its friends and inviters.
using System.Collections.Generic;

public class RequestBindUser : Request
{
	public int userId;
	public int snsType;
	public string snsName;
	public string snsIcon;
	public string snsAccount;
	public List<string> friends;
	public List<string> inviters;

	public RequestBindUser(int userId, int snsType, string snsName, string snsIcon, string snsAccount, List<string> friends, List<string> inviters)
	{
		this.userId = userId;
		this.snsType = snsType;
		this.snsName = snsName;
		this.snsIcon = snsIcon;
		this.snsAccount = snsAccount;
		this.friends = friends;
		this.inviters = inviters;
	}
}
