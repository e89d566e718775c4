// Stand-in for the channel build's Tencent YSDK Java class (QQ, WeChat or guest sign-in, Midas pay): it answers
// SDKCenter with the stand-in account, and every payment unpaid.
namespace UnityEngine
{
	public static class YSDKController
	{
		public const string ClassName = "sdk.channel.YSDKController";

		internal static object Handle(AndroidJavaObject target, string method, object[] args)
		{
			switch (method)
			{
				case "GetInstance":
					return AndroidPhone.Instance(ClassName);
				case "YSDKLogin":
					// A sign-in is followed by the Midas tokens and the account, as the YSDK listener hands them on.
					string platform = args.Length > 0 && args[0] != null ? args[0].ToString() : "Guest";
					AndroidPhone.Answer("SDKLoginResult", "1");
					AndroidPhone.Answer("SDKGetUserReslut", MidasInfo(platform));
					AndroidPhone.Answer("SDKSnsUserReslut", SnsUser());
					return null;
				case "YSDKGetUserInfo":
					AndroidPhone.Answer("SDKGetUserReslut", MidasInfo(LastPlatform));
					return null;
				case "YSDKGetSnsUserInfo":
					AndroidPhone.Answer("SDKSnsUserReslut", SnsUser());
					return null;
				case "YSDKPay":
					AndroidPhone.Pay("YSDKPay", args.Length > 0 ? args[0] as string : null);
					return null;
			}
			return AndroidPhone.Unknown(ClassName, method);
		}

		static string lastPlatform = "Guest";
		static int lastPlatformGeneration = -1;

		/// <summary>The platform of this run's last sign-in (Guest before any).</summary>
		static string LastPlatform
		{
			get { return lastPlatformGeneration == Engine.Generation ? lastPlatform : "Guest"; }
			set { lastPlatform = value; lastPlatformGeneration = Engine.Generation; }
		}

		/// <summary>The YSDK.YSDKMidasInfo JSON: the player's Midas tokens on that platform.</summary>
		static string MidasInfo(string platform)
		{
			LastPlatform = platform;
			string id = AndroidPhone.AccountId;
			return AndroidPhone.Json(new
			{
				openId = id,
				accessToken = "access-" + id,
				payToken = "pay-" + id,
				pf = "stand-in-" + platform,
				pfKey = "pfkey-" + id,
				plafrom = platform,
			});
		}

		/// <summary>The SnsUserData JSON of the account (type 4: SnsBase.SnsType.YSDK).</summary>
		static string SnsUser()
		{
			return AndroidPhone.Json(new { id = AndroidPhone.AccountId, name = AndroidPhone.AccountName, playerImageUrl = "", type = 4 });
		}
	}
}
