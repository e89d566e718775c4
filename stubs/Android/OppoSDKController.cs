// Stand-in for the channel build's OPPO game SDK Java class: sign-in answers SDKCenter with the stand-in account
// (token/ssoid, then the account's user info), every payment unpaid; the exit dialog does nothing.
namespace UnityEngine
{
	public static class OppoSDKController
	{
		public const string ClassName = "sdk.channel.OppoSDKController";

		internal static object Handle(AndroidJavaObject target, string method, object[] args)
		{
			switch (method)
			{
				case "GetInstance":
					return AndroidPhone.Instance(ClassName);
				case "OppoLogin":
					AndroidPhone.Answer("SDKLoginResult", "1");
					AndroidPhone.Answer("SDKGetUserReslut", TokenSsoid());
					AndroidPhone.Answer("SDKSnsUserReslut", UserInfo());
					return null;
				case "OppoGetUserInfo":
					AndroidPhone.Answer("SDKGetUserReslut", TokenSsoid());
					return null;
				case "OppoGet":
					AndroidPhone.Answer("SDKSnsUserReslut", UserInfo());
					return null;
				case "OppoPay":
					AndroidPhone.Pay("OppoPay", args.Length > 0 ? args[0] as string : null);
					return null;
			}
			return AndroidPhone.Unknown(ClassName, method);
		}

		/// <summary>The OppoSDK.OppoUserInfo JSON.</summary>
		static string TokenSsoid()
		{
			string id = AndroidPhone.AccountId;
			return AndroidPhone.Json(new { token = "token-" + id, ssoid = id });
		}

		/// <summary>The OppoSDK.OppoSnsUserInfo JSON ("emial" as the game spells it).</summary>
		static string UserInfo()
		{
			return AndroidPhone.Json(new { emial = "", userName = AndroidPhone.AccountName, mobile = "", ssoid = AndroidPhone.AccountId });
		}
	}
}
