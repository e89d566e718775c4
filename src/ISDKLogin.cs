// Interface of a platform SDK with a single login: start it, and the phone's answer.
public interface ISDKLogin
{
	void Login(SDKCenter.CallBack LoginSuccessCallback, SDKCenter.CallBack LoginfaildCallback);
	void LoginReslut(string mark);
}
