// The store purchase outcome that store buttons listen to.
using System;

public static class StorePurchaserIApAdapter
{
	public static Action onPurchaseSuccess = delegate { };
	public static Action onPurchaseFailed = delegate { };
}
