// Stand-in for the channel build's vivo SDK Java class: sign-in answers SDKCenter with the stand-in account,
// every payment unpaid.
namespace UnityEngine
{
	public static class VivoSDKController
	{
		public const string ClassName = "sdk.channel.VivoSDKController";

		internal static object Handle(AndroidJavaObject target, string method, object[] args)
		{
			switch (method)
			{
				case "GetInstance":
					return AndroidPhone.Instance(ClassName);
				case "VivoLogin":
					string id = AndroidPhone.AccountId;
					AndroidPhone.Answer("SDKLoginResult", "1");
					// The VivoSDK.VivoUserInfo JSON.
					AndroidPhone.Answer("SDKSnsUserReslut", AndroidPhone.Json(new { authToken = "auth-" + id, userName = AndroidPhone.AccountName, openID = id }));
					return null;
				case "VivoPay":
					AndroidPhone.Pay("VivoPay", args.Length > 0 ? args[0] as string : null);
					return null;
			}
			return AndroidPhone.Unknown(ClassName, method);
		}
	}
}
