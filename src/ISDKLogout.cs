// Interface of a platform SDK's account logout: start it, and the phone's answer.
public interface ISDKLogout
{
	void Logout(SDKCenter.CallBack LogoutSuccessCallback, SDKCenter.CallBack LogoutFaildCallback);
	void LogoutReslut(string mark);
}
