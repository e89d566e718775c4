/*  
	* @Response: 登录
	* @QueryParameters
	* 无
*/
public class ResponsePopUserWithSettingUnicode : Response
{
	/// <summary>
	/// Login reply variant whose user record includes Unicode settings.
	/// </summary>
	public PopUserWithSettingsUnicode content;
}
