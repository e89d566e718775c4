/*
 * Acts as a static facade for platform SDK and analytics calls: each public static method reads
 * the instance property and forwards its arguments to the protected virtual hook with the same
 * name plus a leading underscore. The instance getter builds a new MobileSpine on every read, so
 * no state carries from one call to the next. The hooks that run are the ones defined in
 * MobileSpine itself. The base hooks return fixed defaults or report results through
 * SpineSDK.main.
 */
using UnityEngine;

public class MobileSpine
{
	private static MobileSpine _instance;

	/// <summary>
	/// Constructs a fresh MobileSpine on each access and overwrites _instance, so callers never see
	/// a previously created object.
	/// </summary>
	private static MobileSpine instance
	{
		get
		{
			_instance = new MobileSpine ();
			return _instance;
		}
	}

	#region 公共SDK

	public static void InitSDK(bool debugMode)
	{
		Debug.LogError("SpineSDK InitSDK  Login被调用");
		instance._InitSDK(debugMode);
	}

	public static void SDKSetGlobalAccountId(string uniqueCode)
	{
		instance._SDKSetGlobalAccountId(uniqueCode);
	}

	public static bool SDKGetIsLogIn()
	{
		return instance._SDKGetIsLogIn();
	}


	public static string SDKGetAccountId()
	{
		return instance._SDKGetAccountId();
	}

	public static void SDKLaunchProducts()
	{
		instance._SDKLaunchProducts();
	}

	public static void SDKLaunchCheckout(string productIdentifier)
	{
		instance._SDKLaunchCheckout(productIdentifier);
	}

	public static void SDKLanuchAnnoucement()
	{
		instance._SDKLanuchAnnoucement();
	}

	public static string SDKGetCurrentLanguage()
	{
		return instance._SDKGetCurrentLanguage();
	}

	#endregion

protected virtual void _InitSDK(bool debugMode)
	{
		//OnLoginSuccess is send when SDK has been initialized
		SpineSDK.main.SDKMsgLoginSuccess();
	}
	protected virtual void _SDKSetGlobalAccountId(string uniqueCode)
	{

	}
	/// <summary>
	/// The default returns a fixed string and _SDKGetIsLogIn always reports true, so callers
	/// relying on the base see a logged-in state with that account id.
	/// </summary>
	protected virtual string _SDKGetAccountId()
	{
		return "Setting_Playername";
	}
	protected virtual bool _SDKGetIsLogIn()
	{
		return true;
	}

	/// <summary>
	/// Base store hooks report failure right away through SpineSDK.main, so a caller waiting on a
	/// product or checkout callback still gets an answer.
	/// </summary>
	protected virtual void _SDKLaunchProducts()
	{
		SpineSDK.main.SDKMsgOnGetProductsFailed();
	}

	protected virtual void _SDKLaunchCheckout(string productIdentifier)
	{
		SpineSDK.main.SDKMsgOnCheckoutFailed();
	}

	protected virtual void _SDKLanuchAnnoucement()
	{

	}

	/// <summary>
	/// An empty string means no language is reported; the version hook below returns the same.
	/// </summary>
	protected virtual string _SDKGetCurrentLanguage()
	{
		return string.Empty;
	}
	#region 数据统计


	public static void InitAnalytics()
	{
		instance._InitAnalytics();
	}

	public static string SDKGetCurrentVersion()
	{
		return instance._SDKGetCurrentVersion ();
	}
	public static void SDKLogPayEvent(string value, string currency)
	{
		instance._SDKLogPayEvent (value, currency);
	}

	public static void SDKLogCostomEvent(string eventType)
	{
		instance._SDKLogCostomEvent (eventType);
	}

	public static void SDKLogCustomEventWithValue(string eventType, string eventValue, string playerId)
	{
		instance._SDKLogCustomEventWithValue (eventType, eventValue, playerId);
	}

	public static void SDKAnalyticsCharacterSignup(string playerId, string playerName, string serverName)
	{
		instance._SDKAnalyticsCharacterSignup (playerId, playerName, serverName);
	}

	public static void SDKAnalyticsCharacterLogin(string playerId, string playerLevel, string playerVIPLevel, string serverName)
	{
		instance._SDKAnalyticsCharacterLogin (playerId, playerLevel, playerVIPLevel, serverName);
	}
	/// <summary>
	/// Arguments are forwarded in declared order. All eleven are strings, so an override that swaps
	/// two of them still compiles but sends values under the wrong keys.
	/// </summary>
	public static void SDKAnalyticsPay(string playerId, string playerLevel, string playerVIPLevel, string serverName, string oid, string currency, string value, string pch, string gameCurrency, string gameValue, string gameTotalValue)
	{
		instance._SDKAnalyticsPay (playerId, playerLevel, playerVIPLevel, serverName, oid, currency, value, pch, gameCurrency, gameValue, gameTotalValue);
	}
	/// <summary>
	/// Same ordering rule for the ten in-game purchase strings.
	/// </summary>
	public static void SDKAnalyticsPayInGame(string playerId, string playerLevel, string playerVIPLevel, string serverName, string goodsId, string goodsName, string goodsCount, string gameCurrency, string gameCurrencyValue, string gameTotalValue)
	{
		instance._SDKAnalyticsPayInGame (playerId, playerLevel, playerVIPLevel, serverName, goodsId, goodsName, goodsCount, gameCurrency, gameCurrencyValue, gameTotalValue);
	}
	/// <summary>
	/// The base analytics hooks below are empty, so without an override every analytics call does
	/// nothing.
	/// </summary>
	protected virtual void _InitAnalytics()
	{
	}
	protected virtual string _SDKGetCurrentVersion()
	{
		return string.Empty;
	}

	protected virtual void _SDKLogPayEvent(string value, string currency)
	{

	}

	protected virtual void _SDKLogCostomEvent(string eventType)
	{

	}

	protected virtual void _SDKLogCustomEventWithValue(string eventType, string eventValue, string playerId)
	{

	}

	protected virtual void _SDKAnalyticsCharacterSignup(string playerId, string playerName, string serverName)
	{

	}

	protected virtual void _SDKAnalyticsCharacterLogin(string playerId, string playerLevel, string playerVIPLevel, string serverName)
	{

	}
	protected virtual void _SDKAnalyticsPay(string playerId, string playerLevel, string playerVIPLevel, string serverName, string oid, string currency, string value, string pch, string gameCurrency, string gameValue, string gameTotalValue)
	{
		
	}
	protected virtual void _SDKAnalyticsPayInGame(string playerId, string playerLevel, string playerVIPLevel, string serverName, string goodsId, string goodsName, string goodsCount, string gameCurrency, string gameCurrencyValue, string gameTotalValue)
	{

	}

	#endregion
}
