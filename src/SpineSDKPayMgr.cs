// Spine SDK purchases: starts a checkout through the MobileSpine facade and carries its outcome.
using System;
using UnityEngine;

public class SpineSDKPayMgr : MonoBehaviour
{
	public static SpineSDKPayMgr main;

	public static Action onSpineCheckoutFail = delegate { };
	public EventHandler onSpineCheckoutSuccess = delegate { };

	void Awake()
	{
		main = this;
	}

	public void SDKPurchase(string productIdentifier)
	{
		MobileSpine.SDKLaunchCheckout(productIdentifier);
	}
}
