// Stand-in for the game's own Android activity (the SNS build's Java side): WeChat sign-in answers the game's
// wxLogin (on UIMain in the Game scene, else on StartPage) with the stand-in account; share and copy only log.
namespace UnityEngine
{
	public static class UnityPlayerActivity
	{
		public const string ClassName = "com.jallaza.pub.poptales.UnityPlayerActivity";

		internal static object Handle(AndroidJavaObject target, string method, object[] args)
		{
			switch (method)
			{
				case "wxLogin":
					// WeChat's userinfo JSON.
					string user = AndroidPhone.Json(new { openid = AndroidPhone.AccountId, nickname = AndroidPhone.AccountName, headimgurl = "" });
					AndroidJava.UnitySendMessage(GameObject.Find("UIMain") != null ? "UIMain" : "StartPage", "wxLogin", user);
					return null;
				case "wxShare":
				case "copyId":
					Debug.Log("Android stand-in " + method + ": " + string.Join(" ", args));
					return null;
			}
			return AndroidPhone.Unknown(ClassName, method);
		}
	}
}
