// WeChat as an SNS: login and share go to the phone side, which answers the login through wxLogin(s) -> finishLogin(s).
using System;
using UnityEngine;

public class SnsWeChatImp : SnsBase
{
	const string ActivityClassName = "com.jallaza.pub.poptales.UnityPlayerActivity";

	/// <summary>
	/// Where Share posts: "0" a chat, "1" the moments timeline.
	/// </summary>
	public static string flag = "0";

	static SnsUserData user;
	static Action<int> loginCallback;

	/// <summary>
	/// The WeChat user as the phone side hands it (the fields of WeChat's userinfo).
	/// </summary>
	[Serializable]
	class WeChatUser
	{
		public string openid;
		public string nickname;
		public string headimgurl;
	}

	/// <summary>
	/// s is the WeChat user JSON; an empty or unreadable s means the login failed.
	/// </summary>
	public static void finishLogin(string s)
	{
		WeChatUser wx = null;
		try
		{
			wx = JsonUtility.FromJson<WeChatUser>(s);
		}
		catch
		{
			Debug.LogError("SnsWeChatImp: bad login answer");
		}
		if (wx != null && !string.IsNullOrEmpty(wx.openid))
		{
			user = new SnsUserData();
			user.id = wx.openid;
			user.name = wx.nickname;
			user.playerImageUrl = wx.headimgurl;
			user.type = (int)SnsType.WECHAT;
		}
		Action<int> callback = loginCallback;
		loginCallback = null;
		if (callback != null)
		{
			callback(user != null ? 0 : -1);
		}
	}

	public override void Login(Action<int> callback)
	{
		if (IsLogin())
		{
			if (callback != null)
				callback(0);
			return;
		}
		loginCallback = callback;
		new AndroidJavaClass(ActivityClassName).CallStatic("wxLogin");
	}

	public override void Logout(Action<int> callback = null)
	{
		user = null;
		if (callback != null)
			callback(0);
	}

	public override bool IsLogin()
	{
		return user != null;
	}

	public override string GetSnsId()
	{
		return user != null ? user.id : string.Empty;
	}

	public override string GetSnsName()
	{
		return user != null ? user.name : string.Empty;
	}

	public override string GetSnsIcon()
	{
		return user != null ? user.playerImageUrl : string.Empty;
	}

	public override void GetUserData(Action<SnsUserData> callback)
	{
		if (callback != null)
			callback(user);
	}

	public override void Share(string link)
	{
		new AndroidJavaClass(ActivityClassName).CallStatic("wxShare", link, flag);
	}
}
