// The game's glue over the MobileSpine facade: Spine login state, analytics, and the SDK's reply messages.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Wraps static MobileSpine calls for a scene object, with main set to this instance in Awake,
/// which also starts analytics. Login sets isLogging and has a coroutine call MobileSpine.InitSDK
/// one frame later. The SDKMsg methods take the SDK's answers. A login success clears isLogging and
/// raises onSpineLoginSuccess. A checkout failure is passed on through
/// SpineSDKPayMgr.onSpineCheckoutFail. A product-list failure is only logged.
/// </summary>
public class SpineSDK : MonoBehaviour
{
	public static SpineSDK main;

	public static string GameServerName = "PopFish";
	public static string GameCurrency = "diamond";

	/// <summary>
	/// Both start as empty delegates, so raising them needs no null check; listeners add themselves
	/// with +=.
	/// </summary>
	public static Action onSpineLoginSuccess = delegate { };
	public static Action onSpineLoginFail = delegate { };

	/// <summary>
	/// Set by Login and cleared only by SDKMsgLoginSuccess.
	/// </summary>
	bool isLogging;

	void Awake()
	{
		// Each instance's Awake overwrites main, so the last one awakened is the one the static
		// field points at.
		main = this;
		MobileSpine.InitAnalytics();
	}

	/// <summary>
	/// Starts the Spine login; the SDK answers SDKMsgLoginSuccess as the native SDK does, a frame later,
	/// so whoever starts the login can still listen for its result.
	/// </summary>
	public void Login()
	{
		// The flag is set before the coroutine starts, so SDKGetIsLogging already answers true
		// during the frame of waiting.
		isLogging = true;
		StartCoroutine(InitSDK());
	}

	IEnumerator InitSDK()
	{
		yield return null;
		MobileSpine.InitSDK(false);
	}

	public bool SDKGetIsLogIn()
	{
		return MobileSpine.SDKGetIsLogIn();
	}

	/// <summary>
	/// Unlike SDKGetIsLogIn, which asks the SDK, this reports only this object's own flag.
	/// </summary>
	public bool SDKGetIsLogging()
	{
		return isLogging;
	}

	public string SDKGetAccountId()
	{
		return MobileSpine.SDKGetAccountId();
	}

	public string SDKGetCurrentLanguage()
	{
		return MobileSpine.SDKGetCurrentLanguage();
	}

	public void SDKLanuchAnnoucement()
	{
		MobileSpine.SDKLanuchAnnoucement();
	}

	public void SDKLogCostomEvent(string eventType)
	{
		MobileSpine.SDKLogCostomEvent(eventType);
	}

	public void SDKLogCustomEventWithValue(string eventType, string eventValue, string playerId)
	{
		MobileSpine.SDKLogCustomEventWithValue(eventType, eventValue, playerId);
	}

	public void SDKAnalyticsCharacterSignup(string playerId, string playerName, string serverName)
	{
		MobileSpine.SDKAnalyticsCharacterSignup(playerId, playerName, serverName);
	}

	public void SDKAnalyticsCharacterLogin(string playerId, string playerLevel, string playerVIPLevel, string serverName)
	{
		MobileSpine.SDKAnalyticsCharacterLogin(playerId, playerLevel, playerVIPLevel, serverName);
	}

	public void SDKAnalyticsPay(string playerId, string playerLevel, string playerVIPLevel, string serverName, string oid, string currency, string value, string pch, string gameCurrency, string gameValue, string gameTotalValue)
	{
		MobileSpine.SDKAnalyticsPay(playerId, playerLevel, playerVIPLevel, serverName, oid, currency, value, pch, gameCurrency, gameValue, gameTotalValue);
	}

	public void SDKMsgLoginSuccess()
	{
		isLogging = false;
		onSpineLoginSuccess();
	}

	public void SDKMsgOnCheckoutFailed()
	{
		// Goes through the pay manager's static event, so purchase listeners hear of the failure
		// without holding a reference to this object.
		SpineSDKPayMgr.onSpineCheckoutFail();
	}

	public void SDKMsgOnGetProductsFailed()
	{
		// Only logged; no event is raised for this answer.
		Debug.Log("SpineSDK: get products failed");
	}
}
