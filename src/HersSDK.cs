// The game's glue over the MobileHers facade (the Hers companion app): login, user id, player info, return to the app.
using System;
using System.Collections;
using UnityEngine;

public static class HersSDK
{
	/// <summary>
	/// GetPlayerInfoRoutine appends the user id, then "&amp;deviceId=" and the device id, to this
	/// prefix.
	/// </summary>
	const string PlayerInfoUrl = "http://YOUR_HERS_API_HOST/user/info?userId=";

	public static void Login(Action<int> callback)
	{
		MobileHers.Login(callback);
	}

	public static bool IsLogin()
	{
		return MobileHers.IsLoggin();
	}

	public static string GetUserId()
	{
		return MobileHers.GetUserId();
	}

	public static void BackToApp()
	{
		MobileHers.BackToHersApp();
	}

	public static void GetPlayerInfo(Action<SnsUserData> callback)
	{
		// Coroutiner hosts the request, so static code can start it and it survives scene loads;
		// the callback fires once the reply has come.
		Coroutiner.StartCoroutine(GetPlayerInfoRoutine(callback));
	}

	static IEnumerator GetPlayerInfoRoutine(Action<SnsUserData> callback)
	{
		WWW www = new WWW(PlayerInfoUrl + GetUserId() + "&deviceId=" + MobileHers.GetDeviceId());
		yield return www;
		// user stays null after a network error, a non-zero errorCode, a response without data or
		// a parse exception; the callback still runs, with null, so callers must read null as
		// failure.
		SnsUserData user = null;
		if (string.IsNullOrEmpty(www.error))
		{
			try
			{
				HersResponse response = JsonUtility.FromJson<HersResponse>(System.Text.Encoding.UTF8.GetString(www.bytes));
				if (response != null && response.errorCode == 0 && response.data != null)
				{
					user = new SnsUserData();
					// The id is the server's numeric userId as a string, and type marks the record
					// as a HERS account.
					user.id = response.data.userId.ToString();
					user.name = response.data.nickName;
					user.playerImageUrl = response.data.headUrl;
					user.type = (int)SnsBase.SnsType.HERS;
				}
			}
			catch (Exception e)
			{
				Debug.LogError("HersSDK: bad player info " + e.Message);
			}
		}
		if (callback != null)
		{
			callback(user);
		}
	}
}
