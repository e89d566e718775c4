// Holds the player's server record (PopUser): keeps it in PlayerPrefs, mirrors it with the local profile (also for each user the server answers with), queues the PopRequests and builds the sync requests.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using JsonFx.Json;
using PopFish;

public class PopUserManager : MonoBehaviour
{
	public const int TEMP_USER_ID = -1;

	const string POP_USER_KEY = "PopUser";
	const string POP_REQUESTS_KEY = "PopRequests";

	// The items the local profile counts by name and the user record by type. Diamonds ("seed") are
	// kept in PopUser.diamond, lives in PopUser.stamina and unlimited lives in unlimitedStamiaTime.
	static readonly ItemType[] profileItems = { ItemType.Stamina, ItemType.Rainbow, ItemType.Drill, ItemType.Cleaner, ItemType.Bucket, ItemType.Brush };

	public static PopUserManager main;

	public PopUser popUser;

	// PopRequests made while playing, sent with the next sync and kept until a sync gets a reply.
	List<PopRequest> popRequests = new List<PopRequest>();
	// The PopRequests of the sync request built last, dropped from the queue when its reply comes.
	List<PopRequest> sendingRequests;
	// The user record that the local profile was last filled from (or saved with).
	PopUser profileUser;
	MySocket socket;

	// How a queued PopRequest is kept in PlayerPrefs: its class and its fields as JSON.
	class SavedPopRequest
	{
		public string type;
		public string data;
	}

	void Awake()
	{
		main = this;
		LoadPopUserFromPrefs();
		profileUser = popUser;
		LoadPopRequestsFromPrefs();
	}

	void Start()
	{
		ListenSocket();
	}

	void Update()
	{
		ListenSocket();
	}

	void OnDestroy()
	{
		if (socket != null)
		{
			socket.SocketSuccess -= OnSocketSuccess;
			socket.SocketFailed -= OnSocketFailed;
			socket = null;
		}
	}

	/// <summary>
	/// Listens to the game's socket before the requests' handlers do, so that the profile holds the
	/// user the server answered with before those handlers read it.
	/// </summary>
	void ListenSocket()
	{
		if (MySocket.main == socket)
		{
			return;
		}
		OnDestroy();
		socket = MySocket.main;
		if (socket != null)
		{
			socket.SocketSuccess += OnSocketSuccess;
			socket.SocketFailed += OnSocketFailed;
		}
	}

	void OnSocketSuccess(object sender, EventArgs e)
	{
		// MySocket has already put the user record of a reply into popUser; a server user that the
		// profile does not mirror yet is copied into it before the request's own handlers run.
		if (popUser != null && popUser != profileUser && popUser.userId != TEMP_USER_ID)
		{
			SaveToProfileData(true);
		}
		if (sendingRequests != null)
		{
			foreach (PopRequest request in sendingRequests)
			{
				popRequests.Remove(request);
			}
			sendingRequests = null;
			SavePopRequestsToPrefs();
		}
	}

	void OnSocketFailed(object sender, EventArgs e)
	{
		// The requests stay queued and go with the next sync.
		sendingRequests = null;
	}

	public void SavePopUserToPrefs()
	{
		SavePopUserToPrefs(true);
	}

	/// <summary>
	/// Keeps popUser in PlayerPrefs as JSON; writeOnDevice also flushes PlayerPrefs to the device.
	/// </summary>
	public void SavePopUserToPrefs(bool writeOnDevice)
	{
		if (popUser != null)
		{
			PlayerPrefs.SetString(POP_USER_KEY, JsonWriter.Serialize(popUser));
		}
		else
		{
			PlayerPrefs.DeleteKey(POP_USER_KEY);
		}
		if (writeOnDevice)
		{
			PlayerPrefs.Save();
		}
	}

	void LoadPopUserFromPrefs()
	{
		popUser = null;
		string json = PlayerPrefs.GetString(POP_USER_KEY);
		if (string.IsNullOrEmpty(json))
		{
			return;
		}
		try
		{
			popUser = JsonReader.Deserialize<PopUser>(json);
		}
		catch (Exception e)
		{
			Debug.LogWarning("Saved PopUser unreadable: " + e.Message);
		}
	}

	/// <summary>
	/// Copies the local profile into popUser: level reached, best scores, diamonds, items and the
	/// savings box. Lives go into popUser through LiveSystemImp.UpdateStaminaTime.
	/// </summary>
	public void LoadFromProfileData()
	{
		if (popUser == null || ProfileAssistant.main == null)
		{
			return;
		}
		UserProfile profile = ProfileAssistant.main.local_profile;
		popUser.maxLevel = profile.current_level;
		popUser.diamond = profile[ItemType.Seed.ConvertItemTypeString()];
		popUser.savingBox = profile["savingBox"];
		if (popUser.items == null)
		{
			popUser.items = new List<PopItem>();
		}
		foreach (ItemType itemType in profileItems)
		{
			int count = profile[itemType.ConvertItemTypeString()];
			PopItem item = popUser.items.Find(obj => obj.itemType == (int)itemType);
			if (item != null)
			{
				item.itemCount = count;
			}
			else if (count != 0)
			{
				popUser.items.Add(new PopItem((int)itemType, count));
			}
		}
		popUser.scores = new List<PopScore>();
		foreach (KeyValuePair<int, int> pair in profile.score)
		{
			PopScore score = new PopScore(pair.Key, pair.Value);
			score.userId = popUser.userId;
			popUser.scores.Add(score);
		}
	}

	/// <summary>
	/// Copies popUser into the local profile (the reverse of LoadFromProfileData); writeOnDevice
	/// also writes the profile to the device. Lives follow from popUser's stamina through
	/// LiveSystemImp.SyncLive.
	/// </summary>
	public void SaveToProfileData(bool writeOnDevice)
	{
		if (popUser == null || ProfileAssistant.main == null)
		{
			return;
		}
		profileUser = popUser;
		UserProfile profile = ProfileAssistant.main.local_profile;
		profile.current_level = Math.Max(1, popUser.maxLevel);
		profile[ItemType.Seed.ConvertItemTypeString()] = popUser.diamond;
		profile["savingBox"] = popUser.savingBox;
		foreach (ItemType itemType in profileItems)
		{
			PopItem item = popUser.items == null ? null : popUser.items.Find(obj => obj.itemType == (int)itemType);
			profile[itemType.ConvertItemTypeString()] = item != null ? item.itemCount : 0;
		}
		profile.score.Clear();
		if (popUser.scores != null)
		{
			foreach (PopScore score in popUser.scores)
			{
				profile.SetScore(score.level, score.score);
			}
		}
		if (popUser.unlimitedStamiaTime > 0)
		{
			profile.localUnlimitedLiveEndTime = popUser.unlimitedStamiaTime.ConvertLongDateTime();
		}
		if (writeOnDevice)
		{
			ProfileAssistant.main.SaveUserInventory();
		}
	}

	/// <summary>
	/// Queues a request of what the player did (start, end, items…) for the next sync and keeps the
	/// queue in PlayerPrefs.
	/// </summary>
	public void SavePlayerPopRequest(PopRequest request)
	{
		if (request == null)
		{
			return;
		}
		popRequests.Add(request);
		SavePopRequestsToPrefs();
	}

	void SavePopRequestsToPrefs()
	{
		List<SavedPopRequest> saved = new List<SavedPopRequest>();
		foreach (PopRequest request in popRequests)
		{
			SavedPopRequest entry = new SavedPopRequest();
			entry.type = request.GetType().FullName;
			entry.data = JsonWriter.Serialize(request);
			saved.Add(entry);
		}
		PlayerPrefs.SetString(POP_REQUESTS_KEY, JsonWriter.Serialize(saved));
		PlayerPrefs.Save();
	}

	void LoadPopRequestsFromPrefs()
	{
		popRequests = new List<PopRequest>();
		sendingRequests = null;
		string json = PlayerPrefs.GetString(POP_REQUESTS_KEY);
		if (string.IsNullOrEmpty(json))
		{
			return;
		}
		try
		{
			foreach (SavedPopRequest entry in JsonReader.Deserialize<List<SavedPopRequest>>(json))
			{
				Type type = typeof(PopRequest).Assembly.GetType(entry.type);
				if (type == null || !typeof(PopRequest).IsAssignableFrom(type))
				{
					continue;
				}
				// The requests' constructors read the current user and levels, so a saved one is
				// filled in without running them.
				PopRequest request = (PopRequest)RuntimeHelpers.GetUninitializedObject(type);
				Newtonsoft.Json.JsonConvert.PopulateObject(entry.data, request);
				popRequests.Add(request);
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("Saved PopRequests unreadable: " + e.Message);
		}
	}

	/// <summary>
	/// The upload of a real user's data with the queued requests; null without a real user.
	/// </summary>
	public RequestSyncData GenerateSyncSendData()
	{
		if (popUser == null || popUser.userId == TEMP_USER_ID)
		{
			return null;
		}
		RequestSyncData request = Upload(new RequestSyncData());
		request.userId = popUser.userId;
		return request;
	}

	/// <summary>
	/// The local temporary user's data with the queued requests, for the server to make a real user
	/// of; the caller adds the SNS account. Null without a user.
	/// </summary>
	public RequestTempUser GenerateTempUserSendData()
	{
		if (popUser == null)
		{
			return null;
		}
		return Upload(new RequestTempUser());
	}

	/// <summary>
	/// The same upload as GenerateSyncSendData, sent in the background after a level (the reply
	/// is only a flag); null without a real user.
	/// </summary>
	public RequestSyncBackgroud GenerateSyncBackgroudData()
	{
		if (popUser == null || popUser.userId == TEMP_USER_ID)
		{
			return null;
		}
		RequestSyncBackgroud request = Upload(new RequestSyncBackgroud());
		request.userId = popUser.userId;
		return request;
	}

	// Fills an upload with the user's data, brought up to date from the profile, and the queued requests.
	T Upload<T>(T request) where T : UserUploadRequest
	{
		LoadFromProfileData();
		request.huId = popUser.huId;
		request.gameId = popUser.gameId;
		request.stamina = popUser.stamina;
		request.staminaTime = popUser.staminaTime;
		request.unlimitedStamiaTime = popUser.unlimitedStamiaTime;
		request.diamond = popUser.diamond;
		request.maxLevel = popUser.maxLevel;
		request.savingBox = popUser.savingBox;
		request.items = popUser.items != null ? new List<PopItem>(popUser.items) : new List<PopItem>();
		request.scores = popUser.scores != null ? new List<PopScore>(popUser.scores) : new List<PopScore>();
		request.popRequests = TakeSendingRequests();
		return request;
	}


	List<PopRequest> TakeSendingRequests()
	{
		sendingRequests = new List<PopRequest>(popRequests);
		return new List<PopRequest>(popRequests);
	}
}
