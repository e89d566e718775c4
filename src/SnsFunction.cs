/*
 * Exposes one method that hands control back through HersSDK.BackToApp.
 */
using UnityEngine;

public class SnsFunction : MonoBehaviour {
	public void BackToHersApp()
	{
		HersSDK.BackToApp();
	}
}
