// Stand-in for the channel build's Meizu SDK Java class: sign-in answers SDKCenter with the stand-in account,
// every payment unpaid.
namespace UnityEngine
{
	public static class MeizuSDKController
	{
		public const string ClassName = "sdk.channel.MeizuSDKController";

		internal static object Handle(AndroidJavaObject target, string method, object[] args)
		{
			switch (method)
			{
				case "GetInstance":
					return AndroidPhone.Instance(ClassName);
				case "MeizuLogin":
					AndroidPhone.Answer("SDKLoginResult", "1");
					// The MeizuSDK.MeizuSnsUserinfo JSON.
					AndroidPhone.Answer("SDKSnsUserReslut", AndroidPhone.Json(new { meizuId = AndroidPhone.AccountId, userName = AndroidPhone.AccountName }));
					return null;
				case "MeiZuPay":
					AndroidPhone.Pay("MeiZuPay", args.Length > 0 ? args[0] as string : null);
					return null;
			}
			return AndroidPhone.Unknown(ClassName, method);
		}
	}
}
