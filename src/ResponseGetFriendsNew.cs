using System.Collections.Generic;
/*  
	* @Response: 获得微信好友列表
	* @QueryParameters
	* 无
*/
public class ResponseGetFriendsNew : Response
{
	/// <summary>
	/// One entry per friend in the returned friends list.
	/// </summary>
	public List<PopFriendData> content;
}
