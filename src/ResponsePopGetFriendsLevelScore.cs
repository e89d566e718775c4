using System.Collections.Generic;

/*  
	* @Response: 获得好友关卡数据
	* @QueryParameters
	* 无
*/
public class ResponsePopGetFriendsLevelScore : Response
{
    /// <summary>
    /// Body of the friends level-score reply, one entry per returned score.
    /// </summary>
    public List<PopScoreWithUserInfo> content;
}
