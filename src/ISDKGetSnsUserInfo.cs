// Interface of a platform SDK's third-party account info: ask for it, and the phone's answer.
public interface ISDKGetSnsUserInfo
{
	void GetSnsUserInfo(SDKCenter.CallBack GetUserInfoSuccessCallback, SDKCenter.CallBack GetUserInfoFaildCallback);
	void RecvSnsUserInfo(string jsonString);
}
