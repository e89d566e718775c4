/*
 * Routes analytics calls from the MobileSpine hooks to a Java class on Android. Each overriding
 * hook fills a PopMethodArguments object with values under the string keys below. It turns that
 * object into one string with ToJsonString and passes the string to a static Java method through
 * CallStatic and the shared spineJavaClass handle. Several hooks are overridden with empty bodies,
 * so those calls do nothing on this path.
 */
using UnityEngine;

public class AndroidSpine : MobileSpine {
	/// <summary>
	/// Fully qualified name of the Java class whose static methods receive every call made through
	/// spineJavaClass. It has to name a class present in the Android build for the lookup to
	/// succeed.
	/// </summary>
	public const string SpineClassName = "com.jallaza.pub.poptalescn.PopAnalyzeController";
	/// <summary>
	/// Names of static Java methods passed to CallStatic. Each is matched on the Java class by this
	/// exact string.
	/// </summary>
	public const string SpineInitMethod = "SpineInitWithAppId";
	public const string SpineLogCustomEvent = "SpineLogCustomEvent";
	public const string SpineLogCustomEventWithValue = "SpineLogCustomEventWithValue";
	public const string SpineLogSignupEvent = "SpineLogSignupEvent";
	public const string SpineLogLoginEvent = "SpineLogLoginEvent";
	public const string SpineLogPay = "SpineLogPay";
	public const string SpineLogPayWithPlayerId = "SpineLogPayWithPlayerId";
	public const string SpineLogPayInGame = "SpineLogPayInGame";

	/// <summary>
	/// Keys for the init payload built in _InitAnalytics.
	/// </summary>
	public const string APP_ID_KEY = "appId";
	public const string APP_SECRET_KEY = "appSecret";
	public const string APP_DEBUG_MODE = "debugMode";

	//Analytics
	public const string PLAYER_ID_KEY = "playerId";
	/// <summary>
	/// The string values, not the constant names, become the payload keys, so editing a value
	/// changes what the Java side receives. Values such as "severNmae" and "playform" are sent
	/// exactly as spelled.
	/// </summary>
	public const string PLAYER_NAME_KEY = "playerName";
	public const string SEVER_NAME_KEY = "severNmae";
	public const string PLAYER_LEVEL_KEY = "playerLevel";
	public const string PLAYER_VIP_LEVEL_KEY = "playerVIPLevle";
	public const string PLATFORM_KEY = "playform";
	public const string GAME_CURRENCY_KEY = "gameCurrency";
	public const string GAME_VALUE_KEY = "gameValue";
	public const string GAME_TOTAL_VALUE_KEY = "gameTotalValue";
	public const string GAME_GOODS_ID_KEY = "goodsId";
	public const string GAME_GOODS_NAME_KEY = "goodsName";
	public const string GAME_GOODS_COUNT_KEY = "goodsCount";
	public const string CUSTOM_EVENT_TYPE_KEY = "eventType";
	public const string CUSTOM_EVENT_VALUE_KEY = "eventValue";
	/// <summary>
	/// Has the same value as CUSTOM_EVENT_TYPE_KEY, so both constants produce the key "eventType".
	/// </summary>
	public const string MARKET_CUSTOME_EVENT_KEY = "eventType";
	public const string PAY_VALUE_KEY = "payValue";
	public const string PAY_CURRENCY_KEY = "payCurrency";
	public const string PAY_WITH_PLAYER_ORDER_ID_KEY = "orderId";
	public const string PAY_WITH_PLAYER_VALUE_KEY = "payWithPlayerValue";
	public const string PAY_WITH_PLAYER_CURRENCY_KEY = "payWithPlayerCurrency";

	/// <summary>
	/// Created when an AndroidSpine is constructed and shared by both CallStatic overloads, so
	/// every Java call in this class goes through this one handle.
	/// </summary>
	AndroidJavaClass spineJavaClass = new AndroidJavaClass(SpineClassName);

	/// <summary>
	/// Empty override that replaces the base hook, so the login-success message the base version
	/// sends through SpineSDK.main is not sent from this class.
	/// </summary>
	protected override void _InitSDK(bool debugMode)
	{
	}

	protected override void _InitAnalytics()
	{
		// Builds the init payload from the app id and secret keys and hands it to SpineInitMethod
		// as a single string argument.
		PopMethodArguments mArguments = new PopMethodArguments();
		mArguments.AddString(APP_ID_KEY, "YOUR_APP_ID");
		mArguments.AddString(APP_SECRET_KEY, "YOUR_APP_SECRET");
		this.CallStatic (SpineInitMethod, mArguments.ToJsonString ());
	}

	/// <summary>
	/// Empty override, so pay events logged through this hook produce no Java call.
	/// </summary>
	protected override void _SDKLogPayEvent (string value, string currency)
	{
	}

	/// <summary>
	/// Empty override, so custom events without a value produce no Java call.
	/// </summary>
	protected override void _SDKLogCostomEvent (string eventType)
	{

	}

	protected override void _SDKLogCustomEventWithValue (string eventType, string eventValue, string playerId)
	{
		// Player id, event type and event value travel as one keyed payload. The value goes under
		// CUSTOM_EVENT_VALUE_KEY beside the type rather than as a separate Java argument.
		PopMethodArguments mArguments = new PopMethodArguments ();
		mArguments.AddString (PLAYER_ID_KEY, playerId);
		mArguments.AddString (CUSTOM_EVENT_TYPE_KEY, eventType);
		mArguments.AddString (CUSTOM_EVENT_VALUE_KEY, eventValue);
		this.CallStatic (SpineLogCustomEvent, mArguments.ToJsonString());
	}

	protected override void _SDKAnalyticsCharacterSignup (string playerId, string playerName, string serverName)
	{
		// serverName goes under SEVER_NAME_KEY, the same key that the login and both pay payloads
		// use.
		PopMethodArguments mArguments = new PopMethodArguments ();
		mArguments.AddString (PLAYER_ID_KEY, playerId);
		mArguments.AddString (PLAYER_NAME_KEY, playerName);
		mArguments.AddString (SEVER_NAME_KEY, serverName);
		this.CallStatic (SpineLogSignupEvent, mArguments.ToJsonString());
	}

	protected override void _SDKAnalyticsCharacterLogin (string playerId, string playerLevel, string playerVIPLevel, string serverName)
	{
		// Level and VIP level are sent as strings, next to the same player id and server keys that
		// signup uses.
		PopMethodArguments mArguments = new PopMethodArguments ();
		mArguments.AddString (PLAYER_ID_KEY, playerId);
		mArguments.AddString (PLAYER_LEVEL_KEY, playerLevel);
		mArguments.AddString (PLAYER_VIP_LEVEL_KEY, playerVIPLevel);
		mArguments.AddString (SEVER_NAME_KEY, serverName);
		this.CallStatic (SpineLogLoginEvent, mArguments.ToJsonString());
	}

	protected override void _SDKAnalyticsPay (string playerId, string playerLevel, string playerVIPLevel, string serverName, string oid, string currency, string value, string pch, string gameCurrency, string gameValue, string gameTotalValue)
	{
		// Eleven fields go into one payload. oid goes under PAY_WITH_PLAYER_ORDER_ID_KEY, currency
		// and value go under the payWithPlayer keys, and pch goes under PLATFORM_KEY.
		PopMethodArguments mArguments = new PopMethodArguments ();
		mArguments.AddString (PLAYER_ID_KEY, playerId);
		mArguments.AddString (PLAYER_LEVEL_KEY, playerLevel);
		mArguments.AddString (PLAYER_VIP_LEVEL_KEY, playerVIPLevel);
		mArguments.AddString (SEVER_NAME_KEY, serverName);
		mArguments.AddString (PAY_WITH_PLAYER_ORDER_ID_KEY, oid);
		mArguments.AddString (PAY_WITH_PLAYER_CURRENCY_KEY, currency);
		mArguments.AddString (PAY_WITH_PLAYER_VALUE_KEY, value);
		mArguments.AddString (PLATFORM_KEY, pch);
		mArguments.AddString (GAME_CURRENCY_KEY, gameCurrency);
		mArguments.AddString (GAME_VALUE_KEY, gameValue);
		mArguments.AddString (GAME_TOTAL_VALUE_KEY, gameTotalValue);

		this.CallStatic (SpineLogPayWithPlayerId, mArguments.ToJsonString());
	}

	protected override void _SDKAnalyticsPayInGame (string playerId, string playerLevel, string playerVIPLevel, string serverName, string goodsId, string goodsName, string goodsCount, string gameCurrency, string gameCurrencyValue, string gameTotalValue)
	{
		// gameCurrencyValue goes under GAME_VALUE_KEY, the same key _SDKAnalyticsPay uses for
		// gameValue, so both payloads share that field name.
		PopMethodArguments mArguments = new PopMethodArguments ();
		mArguments.AddString (PLAYER_ID_KEY, playerId);
		mArguments.AddString (PLAYER_LEVEL_KEY, playerLevel);
		mArguments.AddString (PLAYER_VIP_LEVEL_KEY, playerVIPLevel);
		mArguments.AddString (SEVER_NAME_KEY, serverName);
		mArguments.AddString (GAME_GOODS_ID_KEY, goodsId);
		mArguments.AddString (GAME_GOODS_NAME_KEY, goodsName);
		mArguments.AddString (GAME_GOODS_COUNT_KEY, goodsCount);
		mArguments.AddString (GAME_CURRENCY_KEY, gameCurrency);
		mArguments.AddString (GAME_VALUE_KEY, gameCurrencyValue);
		mArguments.AddString (GAME_TOTAL_VALUE_KEY, gameTotalValue);

		this.CallStatic (SpineLogPayInGame, mArguments.ToJsonString());
	}

	/// <summary>
	/// Generic form for Java methods that return a value; T is the expected Java return type handed
	/// to AndroidJavaClass.CallStatic&lt;T&gt;.
	/// </summary>
	public T CallStatic<T>(string methodName, params object[] args)
	{
		return spineJavaClass.CallStatic<T>(methodName, args);
	}

	/// <summary>
	/// Void form used by every hook here. args are passed on as the Java method's parameters, and
	/// each hook passes exactly one string.
	/// </summary>
	public void CallStatic(string methodName, params object[] args) 
	{
		spineJavaClass.CallStatic(methodName, args);
	}

}
