// Interface of a platform SDK with several login kinds (see YSDK.LoginType): start one, and the phone's answer.
public interface ISDKMultLogin
{
	void Login(string loginType, SDKCenter.CallBack LoginSuccessCallback, SDKCenter.CallBack LoginfaildCallback);
	void LoginReslut(string mark);
}
