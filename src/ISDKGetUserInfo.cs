// Interface of a platform SDK's own account info: ask for it, and the phone's answer.
public interface ISDKGetUserInfo
{
	void GetUserInfo(SDKCenter.CallBack GetUserInfoSuccessCallback, SDKCenter.CallBack GetUserInfoFaildCallback);
	void RecvUserInfo(string json);
}
