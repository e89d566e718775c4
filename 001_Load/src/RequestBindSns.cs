// Request to the game server: binds an SNS account, with its friends and inviters, to the user.
using System.Collections.Generic;

public class RequestBindSns : Request
{
	public int userId;
	public int snsType;
	public string snsName;
	public string snsIcon;
	public string snsAccount;
	public List<string> friends;
	public List<string> inviters;

	public RequestBindSns(int userId, int snsType, string snsName, string snsIcon, string snsAccount, List<string> friends, List<string> inviters)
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
