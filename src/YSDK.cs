// The Tencent YSDK adapter: QQ, WeChat or guest login, Midas pay and the player's Midas tokens, through the phone side.
using UnityEngine;

public class YSDK : SDKBase, ISDKMultLogin, ISDKLogin, ISDKPay, ISDKGetUserInfo, ISDKGetSnsUserInfo
{
	public enum LoginType
	{
		QQ,
		WeChat,
		Guest,
	}

	/// <summary>
	/// The Midas tokens of the logged-in player, which the server needs to settle a payment.
	/// </summary>
	[System.Serializable]
	public class YSDKMidasInfo
	{
		public string openId;
		public string accessToken;
		public string payToken;
		public string pf;
		public string pfKey;
		public string plafrom;
	}

	[System.Serializable]
	public class YSDKOrder
	{
		public string zoneId;
		public string saveValue;
		public bool isCanChange;

		public YSDKOrder(string zoneId, string saveValue, bool isCanChange)
		{
			this.zoneId = zoneId;
			this.saveValue = saveValue;
			this.isCanChange = isCanChange;
		}
	}

	public class YSDKOrderAssistant
	{
		/// <summary>
		/// After a Midas payment the server settles it with the player's tokens.
		/// </summary>
		public static void Complete()
		{
			SDKCenter.Instance.SendPayInfoToServer();
		}
	}

	/// <summary>
	/// The Midas tokens the phone handed after the last login (null before).
	/// </summary>
	public static YSDKMidasInfo UserInfo;

	SDKCenter.CallBack loginSuccess;
	SDKCenter.CallBack loginFaild;
	SDKCenter.CallBack paySuccess;
	SDKCenter.CallBack payFaild;
	SDKCenter.CallBack getUserInfoSuccess;
	SDKCenter.CallBack getUserInfoFaild;

	/// <summary>
	/// Login on one platform (a LoginType name). The phone answers SDKLoginResult, then the Midas tokens
	/// (SDKGetUserReslut) and the account (SDKSnsUserReslut), which is bound to the game user.
	/// </summary>
	public void Login(string loginType, SDKCenter.CallBack LoginSuccessCallback, SDKCenter.CallBack LoginfaildCallback)
	{
		loginSuccess = LoginSuccessCallback;
		loginFaild = LoginfaildCallback;
		Debug.LogError("调用 YSDK登录 " + loginType);
		if (ajo != null)
		{
			ajo.Call("YSDKLogin", loginType);
		}
		else
		{
			LoginReslut("0");
		}
	}

	/// <summary>
	/// The single login (the Start button): YSDK has no account of its own, so it signs in as a guest.
	/// </summary>
	public void Login(SDKCenter.CallBack LoginSuccessCallback, SDKCenter.CallBack LoginfaildCallback)
	{
		Login(LoginType.Guest.ToString(), LoginSuccessCallback, LoginfaildCallback);
	}

	public void LoginReslut(string mark)
	{
		if (mark != "0" || SDKCenter.Instance.isDebug)
		{
			if (loginSuccess != null)
			{
				loginSuccess.Invoke();
			}
		}
		else if (loginFaild != null)
		{
			loginFaild.Invoke();
		}
	}

	public void Pay(string OrderJson, SDKCenter.CallBack PaySuccess, SDKCenter.CallBack PayFaild)
	{
		paySuccess = PaySuccess;
		payFaild = PayFaild;
		if (ajo != null)
		{
			ajo.Call("YSDKPay", OrderJson);
		}
		else
		{
			PayReslut("0");
		}
	}

	public void PayReslut(string mark)
	{
		if (mark != "0" || SDKCenter.Instance.isDebug)
		{
			if (paySuccess != null)
			{
				paySuccess.Invoke();
			}
		}
		else if (payFaild != null)
		{
			payFaild.Invoke();
		}
	}

	public void GetUserInfo(SDKCenter.CallBack GetUserInfoSuccessCallback, SDKCenter.CallBack GetUserInfoFaildCallback)
	{
		getUserInfoSuccess = GetUserInfoSuccessCallback;
		getUserInfoFaild = GetUserInfoFaildCallback;
		if (ajo != null)
		{
			ajo.Call("YSDKGetUserInfo");
		}
		else
		{
			RecvUserInfo("0");
		}
	}

	/// <summary>
	/// The phone hands the Midas tokens as a YSDKMidasInfo JSON ("0" when it has none).
	/// </summary>
	public void RecvUserInfo(string json)
	{
		YSDKMidasInfo info = null;
		if (json != "0")
		{
			try
			{
				info = JsonUtility.FromJson<YSDKMidasInfo>(json);
			}
			catch
			{
				Debug.LogError("YSDK 读用户信息失败");
			}
		}
		if (info != null)
		{
			UserInfo = info;
			if (getUserInfoSuccess != null)
			{
				getUserInfoSuccess.Invoke();
			}
		}
		else if (getUserInfoFaild != null)
		{
			getUserInfoFaild.Invoke();
		}
	}

	public void GetSnsUserInfo(SDKCenter.CallBack GetUserInfoSuccessCallback, SDKCenter.CallBack GetUserInfoFaildCallback)
	{
		if (ajo != null)
		{
			ajo.Call("YSDKGetSnsUserInfo");
		}
		else if (GetUserInfoFaildCallback != null)
		{
			GetUserInfoFaildCallback.Invoke();
		}
	}

	/// <summary>
	/// The phone hands the QQ/WeChat/guest account as an SnsUserData JSON; it is bound to the game user
	/// (SnsType.YSDK), as the Oppo, Vivo and Meizu adapters bind theirs.
	/// </summary>
	public void RecvSnsUserInfo(string jsonString)
	{
		SnsUserData snsUserInfo = null;
		try
		{
			snsUserInfo = JsonUtility.FromJson<SnsUserData>(jsonString);
		}
		catch
		{
		}
		if (snsUserInfo == null || string.IsNullOrEmpty(snsUserInfo.id))
		{
			Debug.LogError("YSDK 读用户失败");
			return;
		}
		Debug.LogError("读YSDK用户成功！ 开始绑定账号");
		SpineSDKUserMgr.main.RequestSuccess -= SynUserSuccess;
		SpineSDKUserMgr.main.RequestFailed -= SynUserFaild;
		SpineSDKUserMgr.main.RequestSuccess += SynUserSuccess;
		SpineSDKUserMgr.main.RequestFailed += SynUserFaild;
		SpineSDKUserMgr.main.SynUserInGameData((int)SnsBase.SnsType.YSDK, snsUserInfo.id, snsUserInfo.name, snsUserInfo.playerImageUrl, null, null);
	}

	/// <summary>
	/// The user is synced: the server gets the player's Midas tokens, and the game starts.
	/// </summary>
	private void SynUserSuccess(object sender, System.EventArgs e)
	{
		SpineSDKUserMgr.main.RequestSuccess -= this.SynUserSuccess;
		SpineSDKUserMgr.main.RequestFailed -= this.SynUserFaild;
		Debug.LogError("YSDK绑定用户成功 进入游戏！");
		if (UserInfo != null)
		{
			SDKCenter.Instance.SendPayInfoToServer();
		}
		if (Application.loadedLevelName != "Game")
		{
			StartPage.main.GotoGameScene();
		}
	}

	private void SynUserFaild(object sender, System.EventArgs e)
	{
		SpineSDKUserMgr.main.RequestSuccess -= this.SynUserSuccess;
		SpineSDKUserMgr.main.RequestFailed -= this.SynUserFaild;
		Debug.LogError("YSDK绑定用户失败");
	}
}
