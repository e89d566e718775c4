/*  
    * @Response: 登录
    * @QueryParameters
    * 无
*/
public class ResponsePopUserWithFriends : Response
{
	/// <summary>
	/// Login reply whose content is the user record with its friends.
	/// </summary>
	public PopUserWithFriends content;
}
