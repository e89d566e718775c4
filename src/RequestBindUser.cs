// Request to the game server: binds the SNS account the user signed in with, with its friends and inviters.
using System.Collections.Generic;

public class RequestBindUser : RequestBindSns
{
	public RequestBindUser(int userId, int snsType, string snsName, string snsIcon, string snsAccount, List<string> friends, List<string> inviters)
		: base(userId, snsType, snsName, snsIcon, snsAccount, friends, inviters)
	{
	}
}
