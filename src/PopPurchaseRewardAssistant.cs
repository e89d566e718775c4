/*
 * Keeps the active purchase reward offers in a list, built from server data. A coroutine started
 * in Start drops expired offers once per second. Every addition, clear or removal invokes
 * onPurchaseRewardChange so listeners can refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PopFish;

/// <summary>
/// purchase reward assistant.
/// Manage local purchase reward user data.
/// </summary>
public class PopPurchaseRewardAssistant : MonoBehaviour 
{
	public static PopPurchaseRewardAssistant main;
	public List<LocalPurchaseRewardUserData> purchaseRewardList = new List<LocalPurchaseRewardUserData>();
	
	/// <summary>
	/// Starts as an empty lambda, so Invoke works before anyone subscribes.
	/// </summary>
	public static Action onPurchaseRewardChange = ()=> {};
	
	public void AddPurchaseRewardUserData(PopPurchaseRewardUserData userData)
	{
		LocalPurchaseRewardUserData lrewardUserData = new LocalPurchaseRewardUserData();
		// The remaining time is computed against server time and then applied to the device clock.
		// As a result, the offer's window does not depend on the device clock matching the server.
		long time = userData.endTime - PopUserManager.main.popUser.serverTime;
		lrewardUserData.startTime = System.DateTime.Now;
		lrewardUserData.endTime = System.DateTime.Now.AddMilliseconds(time);
		lrewardUserData.iapId = userData.iapId;

		lrewardUserData.rewards = new List<GameItemWithNum>();
		//每一个item组成 : itemType:itemNum 第一个代表类型，第二个代表数量
		string[] rewards = userData.rewards.Split(',');
		// Reward text has the form "type:num,type:num"; entries that lack exactly two parts are
		// skipped.
		foreach (string reward in rewards) {
			string[] items = reward.Split(':');
			if(items.Length == 2){
				GameItemWithNum gItem = new GameItemWithNum();
				// A non-numeric type or count makes int.Parse throw, and then nothing is added.
				gItem.itemId = ((ItemType)int.Parse(items[0])).ConvertItemTypeString();
				gItem.itemNum = int.Parse(items[1]);
				lrewardUserData.rewards.Add(gItem);
			}
		}
		purchaseRewardList.Add(lrewardUserData);		
		FireEventDataChanged();
	}
	
	public bool IsPurchaseRewardValid()
	{
		if (purchaseRewardList.Count > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns null when the list is empty; otherwise it always returns the first entry.
	/// </summary>
	public LocalPurchaseRewardUserData GetPurchaseRewardData()
	{
		if (IsPurchaseRewardValid()) {
			int index = 0;
			//only take first event right now
			return purchaseRewardList[index];
		}
		return null;
	}
	
	public void Clear()
	{
		purchaseRewardList.Clear();
		FireEventDataChanged();
	}
	
	void Awake()
	{
		// main points to the most recently awakened instance.
		main = this;
	}
	
	void Start()
	{
		StartCoroutine(EventExpiredRoutine());
	}
	
	IEnumerator EventExpiredRoutine()
	{
		// The check runs every second for the object's lifetime. Entries whose window no longer
		// contains the current time are removed, and listeners are notified only when something
		// was actually removed.
		while (true) {
			//Event is out of date, remove it from local data.
			int removeGiftNum = purchaseRewardList.RemoveAll(elem=>DateTime.Now < elem.startTime || DateTime.Now > elem.endTime);
			if (removeGiftNum > 0) {
				FireEventDataChanged();
			}
			yield return new WaitForSeconds(1);
		}
	}
	void FireEventDataChanged()
	{
		onPurchaseRewardChange.Invoke();
	}
}
