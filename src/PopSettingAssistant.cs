// The game's settings: app and build, share server, login SNS, pay methods, wheel parts, check-in days and the unlimited-lives hours of purchases.
using System.Collections.Generic;
using UnityEngine;
using PopFish;

public class PopSettingAssistant : MonoBehaviour
{
	public static PopSettingAssistant main;

	public enum PayMethod
	{
		Spine,
		AliPay,
		WeChat,
		HersWeChat,
		Google,
	}

	public class IapUnlimitedStaminaTime
	{
		public string iap;
		public int time;
	}

	public string appId;
	public int build;
	public string shareServer;
	public SnsBase.SnsType loginSnsType;
	public List<PayMethod> payMethods = new List<PayMethod>();
	public List<WheelItem> wheelItems = new List<WheelItem>();
	public List<PopCheckIn> checkinDays;
	public List<IapUnlimitedStaminaTime> iapUnlimitedStaminaTimes;

	void Awake()
	{
		main = this;
	}
}
