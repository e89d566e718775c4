/*
 * Binds, unbinds and queries social-network friends for the current game user, and caches the
 * results in static dictionaries. Binding chains SDK callbacks (login, user data, friends, invited
 * friends) before sending one server request. Each server request attaches a success and a failure
 * handler to the shared MySocket.main events, and each handler detaches both before acting.
 * Results are announced through static Action fields that start as empty delegates. A successful
 * bind or unbind calls QueryFriendsInGame, which rebuilds friends and friendsLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class SnsSDKMgr : MonoBehaviour {

	public static SnsSDKMgr main;
	/// <summary>
	/// Friend data keyed by friend user id, rebuilt from scratch on each successful friends query.
	/// </summary>
	public static Dictionary<int, PopFriendData> friends = new Dictionary<int, PopFriendData> ();
	/// <summary>
	/// Maps a friend's maxLevel to the ids of friends at that level: friends 7 and 9 both at
	/// maxLevel 40 give 40 -&gt; [7, 9].
	/// </summary>
	public static Dictionary<int, List<int> > friendsLevel = new Dictionary<int, List<int> > ();
	public static Dictionary<int, List<PopScoreWithUserInfo> > globalScore = new Dictionary<int, List<PopScoreWithUserInfo >> ();
	/// <summary>
	/// Per-level board holding the friends' scores plus the local player's, sorted highest first
	/// and replaced whole on each level query.
	/// </summary>
	public static Dictionary<int, List<PopScoreWithUserInfo> > friendScore = new Dictionary<int, List<PopScoreWithUserInfo >> ();
	/// <summary>
	/// Sprites cached by game user id, so LoadImageFrom can return one without downloading.
	/// </summary>
	public static Dictionary<int, Sprite> images = new Dictionary<int, Sprite> ();

	/// <summary>
	/// Start as no-op delegates, so the unguarded invocations below cannot hit null unless someone
	/// assigns null.
	/// </summary>
	public static Action onBindSnsSuccess = () => {};
	public static Action onBindSnsFail = () => {};
	public static Action onUnbindSnsSuccess = () => {};
	public static Action onUnbindSnsFail = () => {};
	public static Action onSendLiveSuccess = () => {};
	public static Action onSendLiveFailed = () => {};
	public static Action onFriendsChanged = () => {};
	public static Action onFriendScoreChanged = () => {};
	public static Action onGlobalScoreChanged = () => {};

	void Awake()
	{
		// The static main points at whichever instance ran Awake most recently.
		SnsSDKMgr.main = this;
	}

	public void BindSns(SnsBase.SnsType type)
	{
		// Each step runs only inside the previous step's callback. A failed login, empty sns id or
		// null user data ends in BindFail. Null friend lists just leave those lists empty, and
		// binding continues.
		SnsBase snsSDK = SnsBaseFactory.LoadSnsSDK(type);
		if (snsSDK != null) {
			SnsUserData userData;
			List<string> snsfriends = new List<string>();
			List<string> invitedFriends = new List<string>();

			snsSDK.Login((ret) => {
				// Login counts as successful only when ret is 0 and the SDK also reports logged
				// in.
				if(ret != 0 || !snsSDK.IsLogin())
				{
					BindFail(type);
					return;
				}

				string snsId = snsSDK.GetSnsId();
				if(string.IsNullOrEmpty(snsId))
				{
					BindFail(type);
					return;
				}

				snsSDK.GetUserData((callbackUserData) =>{
					if(callbackUserData == null)
					{
						BindFail(type);
						return;
					}
					userData = callbackUserData;

					SnsPlayerInfo.InitAll();

					snsSDK.GetFriends((callbackFriends) => {
						if(callbackFriends != null)
						{
							foreach(SnsUserData snsFrind in callbackFriends)
							{
								snsfriends.Add(snsFrind.id);
							}
						}

						snsSDK.GetInivitedFriends((callbackInvitedFriends) => {
							if(callbackInvitedFriends != null)
							{
								// Replaces the list object with the one from the callback; that
								// list is what gets sent.
								invitedFriends = callbackInvitedFriends;
							}

							QueryBindSns(userData,snsfriends,invitedFriends);
						});
					});

				});

			});
		}
		else
			BindFail(type);
	}

	/// <summary>
	/// Remembers the type being bound so OnBindSnsFailed can log out of the right SDK. It is reset
	/// to NONE once the server answers.
	/// </summary>
	private SnsBase.SnsType currentSnsType;
	private void QueryBindSns(SnsUserData userData, List<string> friends, List<string> invitedFriends)
	{
		int userId = PopUserManager.main.popUser.userId;
		this.currentSnsType = (SnsBase.SnsType)userData.type;
		// The request carries the game user id, the SNS identity and both friend-id lists.
		RequestBindSns req = new RequestBindSns (userId, userData.type, userData.name, userData.playerImageUrl, userData.id,friends, invitedFriends);

		MySocket.main.SocketSuccess += this.OnBindSnsSuccess;
		MySocket.main.SocketFailed += this.OnBindSnsFailed;
		MySocket.main.Send (req);
	}

	void OnBindSnsSuccess (object sender, EventArgs e)
	{
		Debug.Log ("OnBindSnsSuccess");
		MySocket.main.SocketSuccess -= this.OnBindSnsSuccess;
		MySocket.main.SocketFailed -= this.OnBindSnsFailed;
		this.currentSnsType = SnsBase.SnsType.NONE;

		// Clears the stored unique code only when it equals the server user's uniqueCode, so a
		// locally held code for a different account is kept.
		if (!string.IsNullOrEmpty(ProfileAssistant.main.local_profile.unique_Code) && PopUserManager.main.popUser != null &&
				ProfileAssistant.main.local_profile.unique_Code == PopUserManager.main.popUser.uniqueCode) {
			ProfileAssistant.main.local_profile.unique_Code = string.Empty;
			ProfileAssistant.main.SaveUserInventory ();
		}

		if (PopUserManager.main.popUser != null)
		{
			// Copies the server's snsAccount and snsType into the local profile and saves it, so
			// the binding persists locally.
			ProfileAssistant.main.local_profile.snsId = PopUserManager.main.popUser.snsAccount;
			ProfileAssistant.main.local_profile.snsType = PopUserManager.main.popUser.snsType;
			ProfileAssistant.main.SaveUserInventory();
		}

		QueryFriendsInGame ();

		if (SnsSDKMgr.onBindSnsSuccess != null)
			SnsSDKMgr.onBindSnsSuccess ();
	}

	void OnBindSnsFailed (object sender, EventArgs e)
	{
		Debug.Log ("OnBindSnsFailed");
		MySocket.main.SocketSuccess -= this.OnBindSnsSuccess;
		MySocket.main.SocketFailed -= this.OnBindSnsFailed;

		// BindFail runs before the reset so it still receives the type that was being bound.
		BindFail (this.currentSnsType);
		this.currentSnsType = SnsBase.SnsType.NONE;
	}

	void BindFail(SnsBase.SnsType type)
	{
		Debug.Log ("OnBindSnsFailed " + type.ToString ());
		// Logs out of that SDK so its session ends before bind-failure listeners are notified.
		SnsBase snsSDK = SnsBaseFactory.LoadSnsSDK(type);
		if (snsSDK != null)
			snsSDK.Logout(null);

		if (SnsSDKMgr.onBindSnsFail != null)
			SnsSDKMgr.onBindSnsFail ();
	}

	public void UnBind (SnsBase.SnsType type)
	{
		// If the user's snsType is not strictly between NONE and END, there is no server binding
		// to remove. Only the local SDK logout runs, and success is reported without a request.
		if (PopUserManager.main.popUser != null && (PopUserManager.main.popUser.snsType <= (int)SnsBase.SnsType.NONE || PopUserManager.main.popUser.snsType >= (int)SnsBase.SnsType.END)) {
			SnsBase snsSDK = SnsBaseFactory.LoadSnsSDK (type);
			if (snsSDK != null)
				snsSDK.Logout (null);

			if (SnsSDKMgr.onUnbindSnsSuccess != null)
				SnsSDKMgr.onUnbindSnsSuccess ();

			return;
		}

		// userId stays 0 when there is no popUser.
		int userId = 0;
		if (PopUserManager.main.popUser != null)
			userId = PopUserManager.main.popUser.userId;

		string preUnique = ProfileAssistant.main.local_profile.unique_Code;
		RequestUnbindSNS req = new RequestUnbindSNS (preUnique, userId);

		MySocket.main.Send (req);
		MySocket.main.SocketSuccess += this.OnUnbindSuccess;
		MySocket.main.SocketFailed += this.OnUnbindFail;
	}

	void OnUnbindSuccess (object sender, EventArgs e)
	{
		MySocket.main.SocketSuccess -= this.OnUnbindSuccess;
		MySocket.main.SocketFailed -= this.OnUnbindFail;
		// The SDK to log out of comes from the saved profile snsType, not from the type passed to
		// UnBind.
		SnsBase.SnsType type = (SnsBase.SnsType)ProfileAssistant.main.local_profile.snsType;
		SnsBase snsSDK = SnsBaseFactory.LoadSnsSDK(type);
		if (snsSDK != null)
			snsSDK.Logout (null);

		// Friend caches are cleared, and the profile takes back the server uniqueCode and drops
		// its SNS id and type. The profile is saved before listeners run and the friends list is
		// fetched again.
		friends.Clear ();
		friendScore.Clear ();
		friendsLevel.Clear();
		if (PopUserManager.main.popUser != null)
			ProfileAssistant.main.local_profile.unique_Code = PopUserManager.main.popUser.uniqueCode;
		ProfileAssistant.main.local_profile.snsId = string.Empty;
		ProfileAssistant.main.local_profile.snsType = 0;
		ProfileAssistant.main.SaveUserInventory ();

		onUnbindSnsSuccess ();

		QueryFriendsInGame ();
	}

	void OnUnbindFail (object sender, EventArgs e)
	{
		MySocket.main.SocketSuccess -= this.OnUnbindSuccess;
		MySocket.main.SocketFailed -= this.OnUnbindFail;

		onUnbindSnsFail ();
	}

	public void QueryFriendsInGame ()
	{
		// popUser must be set, since its userId is read without a null check.
		int userId = PopUserManager.main.popUser.userId;
		RequestGetFriendsNew req = new RequestGetFriendsNew (userId);
		MySocket.main.SocketSuccess += this.OnQueryFriendsSuccess;
		MySocket.main.SocketFailed += this.OnQueryFriendsFail;
		MySocket.main.Send (req);
	}

	void OnQueryFriendsSuccess(object sender, EventArgs e)
	{
		MySocket.main.SocketSuccess -= this.OnQueryFriendsSuccess;
		MySocket.main.SocketFailed -= this.OnQueryFriendsFail;

		// Both caches are cleared before the reply is checked, so an empty or unreadable reply
		// leaves them empty and listeners are still notified.
		friends.Clear ();
		friendsLevel.Clear ();

		// Event args of any other type give null and skip the rebuild.
		PopFrendsNew frinds = e as PopFrendsNew;

		if (frinds != null && frinds.content != null) {
			foreach (var f in frinds.content) {

				// Dictionary.Add throws if one reply repeats a friendUserId.
				friends.Add(f.friendUserId, f);
				if(!friendsLevel.ContainsKey(f.maxLevel))
				{
					List<int> friendUserIdList = new List<int>();
					friendsLevel.Add(f.maxLevel, friendUserIdList);
				}

				friendsLevel[f.maxLevel].Add(f.friendUserId);
			}
		}

		onFriendsChanged ();
	}

	/// <summary>
	/// Failure only detaches the handlers; caches and listeners are left untouched.
	/// </summary>
	void OnQueryFriendsFail(object sender, EventArgs e)
	{
		MySocket.main.SocketSuccess -= this.OnQueryFriendsSuccess;
		MySocket.main.SocketFailed -= this.OnQueryFriendsFail;
	}

	public void QueryFriendsLevelScore(int level)
	{
		int userId = PopUserManager.main.popUser.userId;
		RequestGetFriendsLevelScore req = new RequestGetFriendsLevelScore (userId, level);
		MySocket.main.SocketSuccess += this.OnQueryFriendsLevelScoreSuccess;
		MySocket.main.SocketFailed += this.OnQueryFriendsLevelScoreFail;
		MySocket.main.Send (req);
	}

	void OnQueryFriendsLevelScoreSuccess(object sender, EventArgs e)
	{
		MySocket.main.SocketSuccess -= this.OnQueryFriendsLevelScoreSuccess;
		MySocket.main.SocketFailed -= this.OnQueryFriendsLevelScoreFail;


		PopFriendScores scores = e as PopFriendScores;
		if (scores != null) {
			List < PopScoreWithUserInfo > list = scores.content;
			// The level comes from the first returned score, or from the original request when the
			// list is empty. So an empty reply still yields a board holding just the local player.
			int level = 0;

			if(list.Count > 0)
			{
				var content = list[0];
				level = content.level;
			}
			else
			{
				RequestGetFriendsLevelScore request = scores.request as RequestGetFriendsLevelScore;
				if(request != null)
				{
					level = request.level;
				}


			}

			// The local player's own score for that level is taken from the profile so they appear
			// on the board.
			PopScoreWithUserInfo playerScore = new PopScoreWithUserInfo ();
			playerScore.level = level;
			playerScore.score = ProfileAssistant.main.local_profile.GetScore(level);
			playerScore.userId = PopUserManager.main.popUser.userId;
			list.Add (playerScore);

			// Negating CompareTo sorts in descending order: scores 300, 500, 100 become 500, 300,
			// 100.
			list.Sort (delegate(PopScoreWithUserInfo x, PopScoreWithUserInfo y)  {
				return -x.score.CompareTo(y.score);
			});

			// Remove then Add replaces any earlier board for this level.
			if(friendScore.ContainsKey(level))
			{
				friendScore.Remove(level);
			}

			friendScore.Add (level, list);

			onFriendScoreChanged ();
		}


	}

	void OnQueryFriendsLevelScoreFail(object sender, EventArgs e)
	{
		MySocket.main.SocketSuccess -= this.OnQueryFriendsLevelScoreSuccess;
		MySocket.main.SocketFailed -= this.OnQueryFriendsLevelScoreFail;
	}

	/// <summary>
	/// Here friends is the parameter holding friend user ids, which hides the static dictionary of
	/// the same name.
	/// </summary>
	public void SendFriendLives(List<int> friends)
	{
		int userId = PopUserManager.main.popUser.userId;
		RequestSendLifeToFriends req = new RequestSendLifeToFriends (userId, friends);
		MySocket.main.SocketSuccess += this.OnSendLivesSuccess;
		MySocket.main.SocketFailed += this.OnSendLivesFail;
		MySocket.main.Send (req);
	}

	void OnSendLivesSuccess(object sender, EventArgs e)
	{
		MySocket.main.SocketSuccess -= this.OnSendLivesSuccess;
		MySocket.main.SocketFailed -= this.OnSendLivesFail;

		// A reply of this type carries friend entries whose stamina fields are copied into the
		// cache.
		PopUserWithFriends msg = e as PopUserWithFriends;
		if (msg != null)
		{
			UpdateFriendInfo(msg.friends);
		}

		if (SnsSDKMgr.onSendLiveSuccess != null)
			SnsSDKMgr.onSendLiveSuccess ();
	}

	void OnSendLivesFail(object sender, EventArgs e)
	{
		MySocket.main.SocketSuccess -= this.OnSendLivesSuccess;
		MySocket.main.SocketFailed -= this.OnSendLivesFail;

		if (SnsSDKMgr.onSendLiveFailed != null)
			SnsSDKMgr.onSendLiveFailed ();
	}

	void UpdateFriendInfo(List<PopFriend> popFriends)
	{
		foreach (PopFriend f in popFriends)
		{
			// Friends not already in the cache are ignored; only staminaSentTime and
			// staminaReceived are changed.
			if (friends.ContainsKey(f.friendUserId))
			{
				var friend = friends[f.friendUserId];
				friend.staminaSentTime = f.staminaSentTime;
				friend.staminaReceived = f.staminaReceived;
			}
		}
	}

	public void LoadImageFrom(int gameUserId, string url, int height, int width, Action<Sprite> callback)
	{
		// A cached sprite is returned synchronously, and url, height and width are then ignored.
		if (images.ContainsKey (gameUserId)) {
			callback (images [gameUserId]);
			return;
		}

		SnsImageMgr.LoadImgFromURL (url, (texture) => {
			// A null texture means the callback is never called.
			if(texture != null)
			{
				int mHeight = texture.height;
				int mWidth = texture.width;

				// The smaller scale factor is used and pixPerUnit is 100 divided by it. For
				// example, a 200x100 texture fitted to a 100x100 box gives ratios 1.0 and 0.5, so
				// pixPerUnit is 200. The 200-pixel side then spans the same world width as 100
				// pixels at 100 per unit.
				float heightRatio = (float)height / (float)mHeight;
				float widthRatio = (float)width / (float)mWidth;
				float ratio = Math.Min(heightRatio, widthRatio);
				float pixPerUnit = 100.0f / ratio;

				Sprite sprite = Sprite.Create(texture , new Rect(0, 0, mWidth, mHeight), new Vector2(0.5f,0.5f), pixPerUnit);
				// Checked again because another download for the same user may have finished
				// first. The first stored sprite is kept, but this caller still receives its own
				// sprite.
				if(!images.ContainsKey(gameUserId))
				{
					images.Add(gameUserId, sprite);
				}
				callback (sprite);
				SnsUserImage.RefreshAll();
			}
		});
	}
}
