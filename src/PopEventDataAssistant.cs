// Holds the player's timed events (the activity and the tree house) and finds one by its type. Once the player is
// logged in it asks the server for them: each becomes a LocalEventUserData on the local clock, the activity's level
// rewards become time gifts (GiftUnlockAssistant) and the purchase rewards go to PopPurchaseRewardAssistant.
using System;
using System.Collections.Generic;
using UnityEngine;
using RalbeVo;
using PopFish;

public class PopEventDataAssistant : MonoBehaviour
{
	public static PopEventDataAssistant main;

	public List<LocalEventUserData> events = new List<LocalEventUserData>();

	void Awake()
	{
		main = this;
	}

	void Start()
	{
		if (SpineSDKUserMgr.main.isLoggedin)
			Send();
		else
			SpineSDKUserMgr.main.RequestSuccess += OnLogin;
	}

	public LocalEventUserData GetEventByType(LocalEventUserData.EventUserDataType type)
	{
		return events.Find(x => x.eventType == type);
	}

	void OnLogin(object sender, EventArgs e)
	{
		SpineSDKUserMgr.main.RequestSuccess -= OnLogin;
		Send();
	}

	void Send()
	{
		PopUser user = PopUserManager.main.popUser;
		if (user == null || user.userId == PopUserManager.TEMP_USER_ID)
			return;
		MySocket.main.SocketSuccess += OnSuccess;
		MySocket.main.SocketFailed += OnFailed;
		MySocket.main.Send(new RequestEventGetAll(user.userId));
	}

	void OnSuccess(object sender, EventArgs e)
	{
		// Replies to other requests pass by.
		PopEvents reply = e as PopEvents;
		if (reply == null)
			return;
		OnFailed(sender, e);
		long serverTime = PopUserManager.main.popUser.serverTime;
		events.Clear();
		foreach (PopEvents.Event entry in reply.events)
		{
			PopEventUserData data = entry.data;
			LocalEventUserData local = new LocalEventUserData();
			local.eventId = data.eventId;
			local.eventType = entry.eventType;
			local.progress = entry.progress;
			local.startTime = DateTime.Now;
			local.endTime = DateTime.Now.AddMilliseconds(data.endTime - serverTime);
			local.levels = Numbers(data.levelVar);
			local.rewardCollect = Numbers(data.rewardCollect);
			local.levelRewards = new Dictionary<int, List<GameItemWithNum>>();
			foreach (KeyValuePair<string, Dictionary<string, string>> reward in data.levelRewards)
			{
				List<GameItemWithNum> items = new List<GameItemWithNum>();
				foreach (KeyValuePair<string, string> item in reward.Value)
					items.Add(new GameItemWithNum(((ItemType)int.Parse(item.Key)).ConvertItemTypeString(), int.Parse(item.Value)));
				local.levelRewards[int.Parse(reward.Key)] = items;
			}
			events.Add(local);
			if (entry.eventType == LocalEventUserData.EventUserDataType.Activity)
				GiftUnlockAssistant.main.TransferEventToGiftUnlock(data);
		}
		foreach (PopPurchaseRewardUserData reward in reply.purchaseRewards)
			PopPurchaseRewardAssistant.main.AddPurchaseRewardUserData(reward);
	}

	void OnFailed(object sender, EventArgs e)
	{
		MySocket.main.SocketSuccess -= OnSuccess;
		MySocket.main.SocketFailed -= OnFailed;
	}

	// "3,5,8" as numbers; an empty list for none.
	static List<int> Numbers(string list)
	{
		List<int> numbers = new List<int>();
		foreach (string n in (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			numbers.Add(int.Parse(n));
		return numbers;
	}
}

// Request to the game server: asks for the user's timed events and purchase rewards.
public class RequestEventGetAll : Request
{
	public int userId;

	public RequestEventGetAll(int userId)
	{
		this.userId = userId;
	}
}

// The server's reply to RequestEventGetAll: each event with its type and the player's progress in it, and the
// purchase rewards on offer.
public class PopEvents : EventArgs
{
	public class Event
	{
		public LocalEventUserData.EventUserDataType eventType;
		public int progress;
		public PopEventUserData data;
	}

	public List<Event> events = new List<Event>();
	public List<PopPurchaseRewardUserData> purchaseRewards = new List<PopPurchaseRewardUserData>();
}
