// Request to the game server: binds an SNS account, with its friends and inviters, to the user.
using System.Collections.Generic;

public class RequestBindSns : SnsAccountRequest
{
	public int userId;

	public RequestBindSns(int userId, int snsType, string snsName, string snsIcon, string snsAccount, List<string> friends, List<string> inviters)
		: base(snsType, snsName, snsIcon, snsAccount, friends, inviters)
	{
		this.userId = userId;
	}
}
