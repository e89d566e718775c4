/*
 * Runs the game's purchases from one scene singleton. Item buys paid with the local "seed" balance
 * go to the server over MySocket. Real-money IAPs go through the payment SDK chosen by the caller,
 * and each success is followed by a server sync request. Every path subscribes its result handlers
 * just before or just after the call, and the first result to arrive unsubscribes both handlers
 * and raises the matching public Action. The class also keeps price and description tables keyed
 * by product id and tells each BerryStorePurchaserIAP in the scene to refresh whenever those
 * tables are rebuilt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Soomla;
using Soomla.Store;
using PopFish;
using JsonFx.Json;

public class BerryStoreAssistant : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so the last instance to wake is the one other scripts reach.
	/// </summary>
	public static BerryStoreAssistant main;
	public string currencyCode;
	public string currency;

	/// <summary>
	/// Each Action starts as an empty delegate, so Invoke works while nothing else has been
	/// attached.
	/// </summary>
	public Action onPurchaseSuccess = delegate { };
	public Action onPurchaseFailed = delegate { };
	public Action onPurchaseIAPSuccess = delegate { };
	public Action onPurchaseIAPFailed = delegate { };
	public Action onLackSeed = delegate { };

	[Serializable]
	public class ItemInfo { 
		public string name;
		public string id;
		public string description;
		public int coinNum;
		public int itemNum;
	}

	[Serializable]
	public class IAP {
		public string id;
		public string sku;
	}

	public List<ItemInfo> items = new List<ItemInfo>();
	public List<IAP> iaps = new List<IAP>();

	/// <summary>
	/// Maps a product id to a display price string that includes the currency. It is seeded in
	/// Awake and fully replaced by each market refresh.
	/// </summary>
	public Dictionary<string , string> marketItemPrices = new Dictionary<string,string>();
	/// <summary>
	/// Holds only the numeric part of each market price, for products whose price string matched
	/// the decimal pattern.
	/// </summary>
	public Dictionary<string , double> marketItemPricesNoCurrency = new Dictionary<string , double>();
	public Dictionary<string , string> marketItemDesc = new Dictionary<string,string>();

	public ItemInfo GetItemByID(string id){
		return items.Find(x => x.id == id);
	}

	public IAP GetIAPByID(string id){
		return iaps.Find(x => x.id == id);
	}

	void Awake()
	{
		main = this;


		// These seeded entries stay in place only until onMarketItemsRefreshFinished clears the
		// table.
		marketItemPrices.Add ("com.jallaza.pub.pops01","6");
		marketItemPrices.Add ("com.jallaza.pub.pops02","30");
		marketItemPrices.Add ("com.jallaza.pub.pops03","68");
		marketItemPrices.Add ("com.jallaza.pub.pops04","128");
		marketItemPrices.Add ("com.jallaza.pub.pops05","328");
		marketItemPrices.Add ("com.jallaza.pub.pops06","648");

		// Price and Currency are parallel arrays that pair by index, for example 6 -> 30 and 648
		// -> 4025. The loop is bounded by Price.Length, so Currency must be at least as long.
		// Field initializers run before Awake, so both arrays are already filled here.
		for (int i = 0; i < Price.Length; i++) {
			Price_currency.Add (Price [i], Currency [i]);
		}
	}

	void Start(){
		// Needs PopSettingAssistant.main to be set already. Only the SDKs for the configured
		// methods are initialised, and Spine and Google get no init call here.
		foreach (PopSettingAssistant.PayMethod method in PopSettingAssistant.main.payMethods) {
			switch (method) {
			case PopSettingAssistant.PayMethod.Spine:
				break;
			case PopSettingAssistant.PayMethod.AliPay:
				AliPaySDK.InitWithAppId ("YOUR_ALIPAY_APP_ID", "YOUR_ALIPAY_PARTNER_ID");				
				break;
			case PopSettingAssistant.PayMethod.WeChat:
				WeChatPaySDK.InitWithAppId ("YOUR_WECHAT_APP_ID");
				break;
			case PopSettingAssistant.PayMethod.HersWeChat:
				HersWeChatPaySDK.InitWithAppId ("YOUR_WECHAT_APP_ID");
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Rebuilds all three tables from scratch, so any product missing from items loses its entries.
	/// </summary>
	private void onMarketItemsRefreshFinished(List<MarketItem> items){
		//emptying the dictionaries
		marketItemPrices.Clear();
		marketItemDesc.Clear ();
		marketItemPricesNoCurrency.Clear ();

		//adding items
		foreach(MarketItem mi in items){
			// When a product id appears more than once, the first entry is kept.
			if(!marketItemPrices.ContainsKey(mi.ProductId))
				marketItemPrices.Add(mi.ProductId , mi.MarketPriceAndCurrency);
			if(!marketItemDesc.ContainsKey(mi.ProductId))
				marketItemDesc.Add(mi.ProductId , mi.MarketDescription);
			// After the loop, currencyCode and currency hold the values taken from the last item.
			currencyCode = mi.MarketCurrencyCode;
			string c = mi.MarketPriceAndCurrency;
			// Captures a trailing decimal number, for example "$4.99" -> "4.99" -> 4.99. A price
			// with no dot, such as "6", does not match and gets no numeric entry.
			string pattern = @"\d*\.\d*$";
			Regex reg = new Regex(pattern);
			Match ma = reg.Match(c);
			if(ma.Success){
				float result = float.Parse(ma.ToString());
				marketItemPricesNoCurrency.Add(mi.ProductId , result);
			}
			// Captures the leading non-digit characters, for example "$4.99" -> "$". The check
			// below reads ma, so currency is updated only when the numeric match succeeded.
			string pattern2 = @"^\D*";
			Regex reg2 = new Regex(pattern2);
			Match ma2 = reg2.Match(c);
			if(ma.Success){
				currency = ma2.ToString();
			}
		}

		//update purchase item
		BerryStorePurchaserIAP [] bI = FindObjectsOfType<BerryStorePurchaserIAP>();
		foreach (BerryStorePurchaserIAP i in bI) {
			i.Refresh();
		}

	}

	/// <summary>
	/// These tiers are the same amounts seeded for the pops01 to pops06 products in Awake.
	/// </summary>
	private int[] Price = { 6, 30, 68, 128, 328, 648 };
	private int[] Currency = { 30, 160, 345, 720, 1870, 4025};
	public Dictionary<int , int > Price_currency = new Dictionary<int , int>();
	/// <summary>
	/// Returns the text before the first digit found in the first five characters, for example
	/// "HK$12" -&gt; "HK$". It returns empty when the first character is a digit or when no digit
	/// appears in those five, and s must have at least five characters unless a digit comes sooner.
	/// </summary>
	private string GetCurrency(string s){
		int i = 0;
		for (int j = 0; j < 5; j++) {
			if (s [j] >= '0' && s [j] <= '9') {
				i = j;
				return s.Substring (0, i);
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Refreshes with an empty list, which clears every price and description and then refreshes
	/// the purchasers.
	/// </summary>
	public void OnGetInfo()
	{
		List<MarketItem> items = new List<MarketItem>();
		
		onMarketItemsRefreshFinished(items);
	}

	public void UpdateItemsRefresh(IDictionary<string, PopIAP> iaps)
	{
	}

	/// <summary>
	/// Returns -2 when lives are already at the limit (for "live" only). Returns -1 when the seed
	/// balance is below seedsCount, after showing the tip and the Store page and firing onLackSeed.
	/// Otherwise it returns 0 once the request is sent, and 0 is not success: the result arrives
	/// later through OnSocketSuccess or OnSocketFail. The handlers are subscribed before Send so
	/// the reply cannot be missed.
	/// </summary>
	public int Purchase(int seedsCount, string goodId, int goodCount)
	{
		switch (goodId) {
		case "live":
			if (ProfileAssistant.main.local_profile ["live"] >=  LiveSystemAssistant.getLivesLimit()) {
				return -2;
			}
			if (ProfileAssistant.main.local_profile ["seed"] < seedsCount) {
				UIAssistant.main.ShowTips ("Tips_not_enough_diamond");
				UIAssistant.main.ShowPage ("Store");
				onLackSeed ();
				return -1;
			}
			UIAssistant.main.ShowPage ("NetWaiting");
			MySocket.main.SocketSuccess += OnSocketSuccess;
			MySocket.main.SocketFailed += OnSocketFail;
			MySocket.main.Send(new RequestBuyStamina(PopUserManager.main.popUser.userId));
			break;
		case "move":
			if (ProfileAssistant.main.local_profile ["seed"] < seedsCount) {
				UIAssistant.main.ShowTips ("Tips_not_enough_diamond");
				UIAssistant.main.ShowPage ("Store");
				onLackSeed ();
				return -1;
			}
			UIAssistant.main.ShowPage ("NetWaiting");
			MySocket.main.SocketSuccess += OnSocketSuccess;
			MySocket.main.SocketFailed += OnSocketFail;
			MySocket.main.Send(new RequestContinue(PopUserManager.main.popUser.userId));
			break;
		default:
			if (ProfileAssistant.main.local_profile ["seed"] < seedsCount) {
				UIAssistant.main.ShowTips ("Tips_not_enough_diamond");
				UIAssistant.main.ShowPage ("Store");
				onLackSeed ();
				return -1;
			}
			UIAssistant.main.ShowPage ("NetWaiting");
			MySocket.main.SocketSuccess += OnSocketSuccess;
			MySocket.main.SocketFailed += OnSocketFail;
			// Any goodId other than "live" or "move" is turned into a numeric item id for the
			// server.
			int itemId = (int)PopUtils.ConvertItemType(goodId);
			MySocket.main.Send(new RequestBuyItem(PopUserManager.main.popUser.userId, itemId));
			break;
		}
		return 0;
	}

	private void OnSocketSuccess(object sender, EventArgs e)
	{
		Debug.LogError("Purchase request success!+++++++++++++++++++ ");
		// When the payload is a PopUser, it replaces the stored user and is saved. Otherwise only
		// the counters and the UI are refreshed.
		PopUser popUser = e as PopUser;
		if (popUser != null)
		{
			PopUserManager.main.popUser = popUser;
			PopUserManager.main.SavePopUserToPrefs(false);
			PopUserManager.main.SaveToProfileData(false);
			AudioAssistant.Shot("Buy");
		}
		// Removes both handlers so this one purchase is reported once and later socket replies
		// don't trigger it again.
		MySocket.main.SocketSuccess -= OnSocketSuccess;
		MySocket.main.SocketFailed -= OnSocketFail;
		ItemCounter.RefreshAll();
		// Closes the waiting page only if it is still the one shown.
		if (UIAssistant.main.GetCurrentPage() == "NetWaiting")
		{
			UIAssistant.main.ShowPreviousPageAfterAni();
		}
		onPurchaseSuccess.Invoke();
	}

	private void OnSocketFail(object sender, EventArgs e)
	{
		Debug.Log("Purchase request failed!");
		MySocket.main.SocketSuccess -= OnSocketSuccess;
		MySocket.main.SocketFailed -= OnSocketFail;
		if (UIAssistant.main.GetCurrentPage() == "NetWaiting")
		{
			UIAssistant.main.ShowPreviousPageAfterAni();
		}
		UIAssistant.main.ShowPageAfterAni("NetOff");
		onPurchaseFailed.Invoke();
	}

	/// <summary>
	/// The default branch does nothing, so an unhandled method raises neither IAP callback. Spine
	/// subscribes before the purchase call, and the other SDKs subscribe after it.
	/// </summary>
	public void PurchaseIAP(string productIdifier, PopSettingAssistant.PayMethod method)
	{
		switch (method) {
		case PopSettingAssistant.PayMethod.Spine:
			// The Spine success event is on the instance, but the fail event is static.
			SpineSDKPayMgr.main.onSpineCheckoutSuccess += OnSDKCheckoutSuccess;
			SpineSDKPayMgr.onSpineCheckoutFail += OnSDKCheckoutFail;
			SpineSDKPayMgr.main.SDKPurchase (productIdifier);
			break;
		case PopSettingAssistant.PayMethod.AliPay:
			AliPaySDK.AliPay (productIdifier);				
			AliPaySDK.onAliPurchaseSuccess += OnAliPurchaseSuccess;
			AliPaySDK.onAliPurchaseFailed += OnAliPurchaseFailed;
			break;
		case PopSettingAssistant.PayMethod.WeChat:
			WeChatPaySDK.WeChatPay (productIdifier);
			WeChatPaySDK.onWeChatPurchaseSuccess += OnWeChatPurchaseSuccess;
			WeChatPaySDK.onWeChatPurchaseFailed += OnWeChatPurchaseFailed;
			break;
		case PopSettingAssistant.PayMethod.HersWeChat:
			HersWeChatPaySDK.WeChatPay (productIdifier);
			HersWeChatPaySDK.onWeChatPurchaseSuccess += OnHersWeChatPurchaseSuccess;
			HersWeChatPaySDK.onWeChatPurchaseFailed += OnHersWeChatPurchaseFailed;
			break;
		case PopSettingAssistant.PayMethod.Google:
			GooglePaySDK.GooglePay(productIdifier);				
			GooglePaySDK.onGooglePurchaseSuccess += OnGooglePurchaseSuccess;
			GooglePaySDK.onGooglePurchaseFailed += OnGooglePurchaseFailed;
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Each SDK result handler removes both of its SDK's handlers and then joins the shared
	/// OnPurchaseSuccess or OnPurchaseFailed path.
	/// </summary>
	private void OnSDKCheckoutSuccess(object sender, EventArgs e){
		Debug.Log ("OnSDKCheckoutSuccess! ");
		SpineSDKPayMgr.main.onSpineCheckoutSuccess -= OnSDKCheckoutSuccess;
		SpineSDKPayMgr.onSpineCheckoutFail -= OnSDKCheckoutFail;
		OnPurchaseSuccess ();
	}
	private void OnSDKCheckoutFail(){
		Debug.Log ("OnSDKCheckoutFail! ");
		SpineSDKPayMgr.main.onSpineCheckoutSuccess -= OnSDKCheckoutSuccess;
		SpineSDKPayMgr.onSpineCheckoutFail -= OnSDKCheckoutFail;
		OnPurchaseFailed ();
	}

	private void OnAliPurchaseSuccess(int ret, string msg){
		Debug.Log ("OnAliPurchaseSuccess! ");
		AliPaySDK.onAliPurchaseSuccess -= OnAliPurchaseSuccess;
		AliPaySDK.onAliPurchaseFailed -= OnAliPurchaseFailed;
		OnPurchaseSuccess ();
	}
	private void OnAliPurchaseFailed(int ret, string msg){
		Debug.Log ("OnAliPurchaseFailed! ");
		AliPaySDK.onAliPurchaseSuccess -= OnAliPurchaseSuccess;
		AliPaySDK.onAliPurchaseFailed -= OnAliPurchaseFailed;
		OnPurchaseFailed ();
	}

	private void OnWeChatPurchaseSuccess(int ret, string msg){
		Debug.Log ("OnWeChatPurchaseSuccess! ");
		WeChatPaySDK.onWeChatPurchaseSuccess -= OnWeChatPurchaseSuccess;
		WeChatPaySDK.onWeChatPurchaseFailed -= OnWeChatPurchaseFailed;
		OnPurchaseSuccess ();
	}
	private void OnWeChatPurchaseFailed(int ret, string msg){
		Debug.Log ("OnWeChatPurchaseFailed! ");
		WeChatPaySDK.onWeChatPurchaseSuccess -= OnWeChatPurchaseSuccess;
		WeChatPaySDK.onWeChatPurchaseFailed -= OnWeChatPurchaseFailed;
		OnPurchaseFailed ();
	}
	private void OnHersWeChatPurchaseSuccess(int ret, string msg){
		Debug.Log ("OnHersWeChatPurchaseSuccess! ");
		HersWeChatPaySDK.onWeChatPurchaseSuccess -= OnHersWeChatPurchaseSuccess;
		HersWeChatPaySDK.onWeChatPurchaseFailed -= OnHersWeChatPurchaseFailed;
		OnPurchaseSuccess ();
	}
	private void OnHersWeChatPurchaseFailed(int ret, string msg){
		Debug.Log ("OnHersWeChatPurchaseFailed! ");
		HersWeChatPaySDK.onWeChatPurchaseSuccess -= OnHersWeChatPurchaseSuccess;
		HersWeChatPaySDK.onWeChatPurchaseFailed -= OnHersWeChatPurchaseFailed;
		OnPurchaseFailed ();
	}

	private void OnGooglePurchaseSuccess(int ret, string msg){
		Debug.Log ("OnGooglePurchaseSuccess! ");
		GooglePaySDK.onGooglePurchaseSuccess -= OnGooglePurchaseSuccess;
		GooglePaySDK.onGooglePurchaseFailed -= OnGooglePurchaseFailed;
		OnPurchaseSuccess ();
	}
	private void OnGooglePurchaseFailed(int ret, string msg){
		Debug.Log ("OnHersWeChatPurchaseFailed! ");
		GooglePaySDK.onGooglePurchaseSuccess -= OnGooglePurchaseSuccess;
		GooglePaySDK.onGooglePurchaseFailed -= OnGooglePurchaseFailed;
		OnPurchaseFailed ();
	}

	/// <summary>
	/// A payment reported as successful by an SDK is synced to the server first.
	/// onPurchaseIAPSuccess fires only after the sync reply succeeds, and a failed sync is reported
	/// through onPurchaseIAPFailed.
	/// </summary>
	private void OnPurchaseSuccess() 
	{
		RequestSyncData sendData = PopUserManager.main.GenerateSyncSendData();
		MySocket.main.SocketSuccess += OnSyncSocketSuccess;
		MySocket.main.SocketFailed += OnSyncSocketFail;
		MySocket.main.Send(sendData);
	}

	private void OnSyncSocketSuccess(object sender, EventArgs e)
	{
		Debug.Log ("Purchase request success! ");
		MySocket.main.SocketSuccess -= OnSyncSocketSuccess;
		MySocket.main.SocketFailed -= OnSyncSocketFail;
		if (onPurchaseIAPSuccess != null) {
			onPurchaseIAPSuccess ();
		}
	}

	private void OnSyncSocketFail(object sender, EventArgs e)
	{
		Debug.Log("Purchase request failed!");
		MySocket.main.SocketSuccess -= OnSyncSocketSuccess;
		MySocket.main.SocketFailed -= OnSyncSocketFail;
		OnPurchaseFailed ();
	}

	/// <summary>
	/// This is the shared end point for SDK failures and for failed syncs after a payment.
	/// </summary>
	private void OnPurchaseFailed() 
	{
		if (onPurchaseIAPFailed != null) {
			onPurchaseIAPFailed ();
		}
	}

}
