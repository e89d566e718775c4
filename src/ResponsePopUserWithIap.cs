/*  
	* @Response: 登录
	* @QueryParameters
	* 无
*/
public class ResponsePopUserWithIap : Response
{
	/// <summary>
	/// Login reply variant whose user record includes purchase data.
	/// </summary>
	public PopUserWithIap content;
}
