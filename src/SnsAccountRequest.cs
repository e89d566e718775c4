// The SNS account, with its friends and inviters, that the new-user and bind requests carry.
using System.Collections.Generic;

public class SnsAccountRequest : Request
{
	public int snsType;
	public string snsName;
	public string snsIcon;
	public string snsAccount;
	public List<string> friends;
	public List<string> inviters;

	protected SnsAccountRequest(int snsType, string snsName, string snsIcon, string snsAccount, List<string> friends, List<string> inviters)
	{
		this.snsType = snsType;
		this.snsName = snsName;
		this.snsIcon = snsIcon;
		this.snsAccount = snsAccount;
		this.friends = friends;
		this.inviters = inviters;
	}
}
