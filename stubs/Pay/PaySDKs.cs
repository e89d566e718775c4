// Stand-ins for the pay facades (Ali, WeChat, Hers WeChat, Google pay): they hand each payment to Billing.
using System;

public static class AliPaySDK
{
	public static event Action<int, string> onAliPurchaseSuccess;
	public static event Action<int, string> onAliPurchaseFailed;

	public static void InitWithAppId(string appId, string partnerId) { }

	public static void AliPay(string productId)
	{
		Billing.Answer("AliPay", productId, (r, m) => onAliPurchaseSuccess?.Invoke(r, m), (r, m) => onAliPurchaseFailed?.Invoke(r, m));
	}
}

public static class WeChatPaySDK
{
	public static event Action<int, string> onWeChatPurchaseSuccess;
	public static event Action<int, string> onWeChatPurchaseFailed;

	public static void InitWithAppId(string appId) { }

	public static void WeChatPay(string productId)
	{
		Billing.Answer("WeChatPay", productId, (r, m) => onWeChatPurchaseSuccess?.Invoke(r, m), (r, m) => onWeChatPurchaseFailed?.Invoke(r, m));
	}
}

public static class HersWeChatPaySDK
{
	public static event Action<int, string> onWeChatPurchaseSuccess;
	public static event Action<int, string> onWeChatPurchaseFailed;

	public static void InitWithAppId(string appId) { }

	public static void WeChatPay(string productId)
	{
		Billing.Answer("HersWeChatPay", productId, (r, m) => onWeChatPurchaseSuccess?.Invoke(r, m), (r, m) => onWeChatPurchaseFailed?.Invoke(r, m));
	}
}

public static class GooglePaySDK
{
	public static event Action<int, string> onGooglePurchaseSuccess;
	public static event Action<int, string> onGooglePurchaseFailed;

	// Restores unconsumed purchases: the stand-in has none.
	public static void CheckToken() { }

	public static void GooglePay(string productId)
	{
		Billing.Answer("GooglePay", productId, (r, m) => onGooglePurchaseSuccess?.Invoke(r, m), (r, m) => onGooglePurchaseFailed?.Invoke(r, m));
	}
}
