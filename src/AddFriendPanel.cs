/*
 * Runs the add-friend panel, which has four ways to find a player: a list of nearby players, a
 * search by user id, a share link, and a scan card showing the local player. Each request
 * subscribes a success and a fail handler on the shared MySocket events just before sending.
 * Whichever handler runs first removes both, so only one reply is handled per request. nearbyId
 * holds the player the add-friend request targets, set from the nearby list, a typed id or a
 * search result. A static timestamp and cached reply limit nearby lookups to one per 60000 time
 * units across every panel instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PopFish;

public class AddFriendPanel : MonoBehaviour {

	public RectTransform contentTransform;
	/// <summary>
	/// Filled from the last nearby reply and searched by name in showAddNearby; null until a reply
	/// arrives.
	/// </summary>
	private List<PopOtherUser> userList;

	/// <summary>
	/// Target of SendAddNearbyRequest.
	/// </summary>
	private int nearbyId;
	public GameObject addNearbyPanel;
	public Image nearbyImage;
	public Text nearbyName;
	public Text nearbyLevel;
	public Sprite defaultSprite;

	public GameObject findPanel;
	public Text findId;
	public Text myId;

	public GameObject scanPanel;
	public Image scanImage;
	public Text scanName;

	/// <summary>
	/// Time of the last nearby request actually sent; static, so the limit holds across reopening
	/// or recreating the panel.
	/// </summary>
	private static long messageTime;

	// Use this for initialization
	void OnEnable () {
		//流量控制
		PageScroll pageScroll = GetComponentInChildren<PageScroll>();
		// A list that has been laid out before gets refreshed; otherwise five blank placeholder
		// items are shown instead.
		if (pageScroll.width > 0) {
			SendGetNearbyRequest();
		} else {
			AddFriendItem[] DestroyTargets = GetComponentsInChildren<AddFriendItem>(true);
			foreach (AddFriendItem item in DestroyTargets) {
				Destroy(item.gameObject);
			}
			//显示空白item
			for (int i = 0; i < 5; i++) {
				add(null);
			}
		}
	}

	/// <summary>
	/// Only the nearby and add handlers are removed here, so a search can still finish while the
	/// panel is hidden.
	/// </summary>
	void OnDisable() {
		MySocket.main.SocketSuccess -= OnGetNearbySuccess;
		MySocket.main.SocketFailed -= OnGetNearbyFail;
		
		MySocket.main.SocketSuccess -= OnAddNearbySuccess;
		MySocket.main.SocketFailed -= OnAddNearbyFail;

		MySocket.main.SocketSuccess -= OnAddNearbySuccess2;
		MySocket.main.SocketFailed -= OnAddNearbyFail2;
	}

	// A search still on its way when the panel goes is answered to nobody.
	void OnDestroy() {
		MySocket.main.SocketSuccess -= OnFindUserSuccess;
		MySocket.main.SocketFailed -= OnFindUserFail;
	}

	private void add(PopOtherUser u) {
		// Takes a "PlayerNearby" item from ContentAssistant; a null user gives a blank entry.
		GameObject o = ContentAssistant.main.GetItem ("PlayerNearby", true);
		AddFriendItem item = o.GetComponent<AddFriendItem> ();
		item.Init(u);
		item.transform.SetParent(contentTransform);
		// SetParent keeps world scale by default, which can change localScale, so it is reset to
		// 1.
		item.transform.localScale = new Vector3 (1, 1, 1);
	}

	//-------------------
	//发送请求查询附近玩家
	//-------------------
	public void SendGetNearbyRequest() {
		//流量控制
		long now = ScoreScroll.GetTime();
		//清空之前的item
		AddFriendItem[] DestroyTargets = GetComponentsInChildren<AddFriendItem>(true);
		foreach (AddFriendItem item in DestroyTargets) {
			Destroy(item.gameObject);
		}
		// Example: a request sent at 100000 and a reopen at 130000 gives a gap of 30000, so the
		// cached reply is replayed; a reopen at 170001 gives 70001, so a new request is sent.
		if (now - messageTime > 60000L) {
			messageTime = now;
			//发请求
			int id = PopUserManager.main.popUser.userId;
			MySocket.main.SocketSuccess += OnGetNearbySuccess;
			MySocket.main.SocketFailed += OnGetNearbyFail;

			Request getInfo = new RequestGetNearby(id);
			MySocket.main.Send(getInfo);
		} else {
			MySocket.main.SocketSuccess += OnGetNearbySuccess;
			MySocket.main.SocketFailed += OnGetNearbyFail;
			// Replays the stored reply through the normal handler, which rebuilds the cleared
			// items; the handler subscriptions are added only so it can remove them.
			OnGetNearbySuccess(null, message);
		}
	}
	
	//成功
	private void OnGetNearbySuccess(object sender, System.EventArgs e)
	{
		Debug.Log("OnGetNearbySuccess");
		MySocket.main.SocketSuccess -= OnGetNearbySuccess;
		MySocket.main.SocketFailed -= OnGetNearbyFail;

		// Cached for replay on reopening within the time window.
		message = e;

		PopOtherUsers users = e as PopOtherUsers;
		// Any other reply type leaves the list empty.
		if (users != null) {
			userList = users.content;
			int length = userList.Count;
			for(int i = 0; i <length; i++) {
				userList[i].name = RankPanel.getName(userList[i].name, userList[i].userid);
				add(userList[i]);
			}
			PageScroll pageScroll = GetComponentInChildren<PageScroll>();
			pageScroll.Init(length);
		}
	}
	//失败
	private void OnGetNearbyFail(object sender, System.EventArgs e)
	{
		Debug.Log("OnGetNearbyFail");
		MySocket.main.SocketSuccess -= OnGetNearbySuccess;
		MySocket.main.SocketFailed -= OnGetNearbyFail;
	}

	public void clickAdd1() {
		if (PopUserManager.main.popUser == null) {
			Debug.Log("PopUserManager.main.popUser == null");
			UIAssistant.main.ShowPageAfterAni("FaceBookPanel");
			return;
		}
		SnsBase.SnsType snsType = (SnsBase.SnsType)PopUserManager.main.popUser.snsType;
		// Any type not strictly between NONE and END counts as not signed in to a social network,
		// so the login page is shown instead of sharing.
		if (snsType <= SnsBase.SnsType.NONE || snsType >= SnsBase.SnsType.END) {
			Debug.Log ("snsType <= SnsBase.SnsType.NONE || snsType >= SnsBase.SnsType.END");
			UIAssistant.main.ShowPageAfterAni("FaceBookPanel");
		} else {
			string str = PopSettingAssistant.main.shareServer + "/popfish/popstory.do?userId=" + PopUserManager.main.popUser.userId.ToString();
			SnsBase sns = SnsBaseFactory.LoadSnsSDK(snsType);
			sns.Share(str);
		}
	}

	//分享目件
	public static void wxShareTo(int flag) {
		string str = PopSettingAssistant.main.shareServer + "/popfish/popstory.do?userId=" + PopUserManager.main.popUser.userId.ToString();
		SnsBase sns = SnsBaseFactory.LoadSnsSDK(SnsBase.SnsType.WECHAT);
		// Stores the flag as text on SnsWeChatImp before sharing the same link that clickAdd1
		// builds.
		SnsWeChatImp.flag = flag.ToString();
		sns.Share(str);
	}

	public void clickAdd2() {
		findPanel.SetActive(true);
		myId.text = PopUserManager.main.popUser.userId.ToString();
	}

	public void clickAdd3() {
		scanPanel.SetActive(true);
		// The scan card shows the local player's own name and icon, so others can find them.
		scanName.text = RankPanel.getName(PopUserManager.main.popUser.snsName, PopUserManager.main.popUser.userId);
		scanImage.sprite = defaultSprite;
		if(PopUserManager.main.popUser.snsIcon != string.Empty){
			SnsSDKMgr.main.LoadImageFrom(PopUserManager.main.popUser.userId, PopUserManager.main.popUser.snsIcon, 120, 120, obj => {
				// The image may be gone by the time the download returns.
				if (obj != null && scanImage != null){
					scanImage.sprite = obj;
				}
			});
		}
	}

	public void hideScanPanel() {
		scanPanel.SetActive(false);
	}

	public void clickCopy() {
		// Calls a static Java method on the Android activity to copy the local user id as text.
		AndroidJavaClass helper = new AndroidJavaClass("com.jallaza.pub.poptales.UnityPlayerActivity");
		helper.CallStatic("copyId", PopUserManager.main.popUser.userId.ToString());
	}

	//-------------------
	//显示添加附近玩家的页面
	//-------------------
	public void showAddNearby(string name) {
		// Needs a nearby reply to have filled userList; a blank item shown without one does nothing.
		// The first entry whose name matches is shown, and later duplicates are never reached.
		if (userList == null) {
			return;
		}
		int length = userList.Count;
		for(int i=0;i<length;i++) {
			if(userList[i].name == name) {
				addNearbyPanel.SetActive(true);
				
				PopOtherUser user = userList[i];
				nearbyName.text = user.name;
				nearbyLevel.text = user.maxLevel.ToString();
				nearbyId = user.userid;
				
				nearbyImage.sprite = defaultSprite;
				if(user.icon != string.Empty){
					SnsSDKMgr.main.LoadImageFrom(user.userid, user.icon, 120, 120, obj => {
						ChangeSprite(obj);
					});
				}
				break;
			}
		}
	}
	
	void ChangeSprite(Sprite newSprite)
	{
		// A failed load leaves the default sprite in place.
		if (newSprite == null) {
			return;
		}
		if (nearbyImage != null) {
			RefreshImage (newSprite);
		}
	}
	
	void RefreshImage(Sprite newSprite)
	{
		if (nearbyImage != null) {
			nearbyImage.sprite = newSprite;
		}
	}

	//-------------------
	//隐藏添加附近玩家的页面
	//-------------------
	public void hideAddNearby() {
		addNearbyPanel.SetActive(false);
	}
	
	//-------------------
	//发送请求添加附近的玩家
	//-------------------
	public void SendAddNearbyRequest() {
		int myId = PopUserManager.main.popUser.userId;
		// nearbyId still holds the last value set, so adding oneself is refused here, before
		// anything is sent.
		if(myId == nearbyId) {
			//tips提示
			UIAssistant.main.ShowTips("CannotAddSelf");
			return;
		}
		// Handlers go on before Send so the reply cannot arrive unheard.
		MySocket.main.SocketSuccess += OnAddNearbySuccess;
		MySocket.main.SocketFailed += OnAddNearbyFail;
		
		Request addFriend = new RequestAddNearby(myId, nearbyId);
		MySocket.main.Send(addFriend);

		// Both panels close at once; the outcome shows later only as a tip.
		hideAddNearby();
		hideFindPanel();
	}
	
	//成功
	private void OnAddNearbySuccess(object sender, System.EventArgs e)
	{
		Debug.Log("OnAddNearbySuccess");
		MySocket.main.SocketSuccess -= OnAddNearbySuccess;
		MySocket.main.SocketFailed -= OnAddNearbyFail;
		
		//提示
		UIAssistant.main.ShowTips("FriendRequestSent");
	}
	//失败
	private void OnAddNearbyFail(object sender, System.EventArgs e)
	{
		Debug.Log("OnAddNearbyFail");
		MySocket.main.SocketSuccess -= OnAddNearbySuccess;
		MySocket.main.SocketFailed -= OnAddNearbyFail;

		//提示
		UIAssistant.main.ShowTips("FriendRequestError");
	}

	public void hideFindPanel() {
		findPanel.SetActive(false);
	}

	public void clickFind() {
		// int.Parse throws on text that is not a whole number in int range, and then no search is
		// sent.
		nearbyId = int.Parse(findId.text);
		SendFindUserRequest(nearbyId);
	}

	//-------------------
	//发送请求查询userId
	//-------------------
	public void SendFindUserRequest(int userId) {
		Debug.Log("SendFindUserRequest");
		MySocket.main.SocketSuccess += OnFindUserSuccess;
		MySocket.main.SocketFailed += OnFindUserFail;
		
		Request getInfo = new RequestFindUser(userId);
		MySocket.main.Send(getInfo);
	}

	//成功
	private void OnFindUserSuccess(object sender, System.EventArgs e)
	{
		Debug.Log("OnFindUserSuccess");
		MySocket.main.SocketSuccess -= OnFindUserSuccess;
		MySocket.main.SocketFailed -= OnFindUserFail;
		
		PopOtherUserData message = e as PopOtherUserData;
		if (message != null) {
			Debug.Log(message.content.userid);
			// A found user replaces the scan card with the add panel, ready for
			// SendAddNearbyRequest.
			scanPanel.SetActive(false);
			addNearbyPanel.SetActive(true);
			PopOtherUser user = message.content;
			nearbyName.text = user.name;
			nearbyName.text = RankPanel.getName(user.name, user.userid);
			nearbyLevel.text = user.maxLevel.ToString();
			nearbyId = user.userid;
			nearbyImage.sprite = defaultSprite;
			if(user.icon != string.Empty){
				SnsSDKMgr.main.LoadImageFrom(user.userid, user.icon, 120, 120, obj => {
					if (obj != null && nearbyImage != null){
						nearbyImage.sprite = obj;
					}
				});
			}
		}
	}
	//失败
	private void OnFindUserFail(object sender, System.EventArgs e)
	{
		Debug.Log("OnFindUserFail");
		MySocket.main.SocketSuccess -= OnFindUserSuccess;
		MySocket.main.SocketFailed -= OnFindUserFail;

		//提示
		UIAssistant.main.ShowTips("FindFriendError");
	}

	public static void CheckCmd() {
		Debug.Log("CheckCmd");
	}

	/// <summary>
	/// Static, with static handlers, so it can run with no panel instance; an empty string or the
	/// player's own id sends nothing.
	/// </summary>
	public static void SendAddNearbyRequest2(string s) {
		Debug.Log("SendAddNearbyRequest2 " + s);
		if (s.Length < 1) {
			return;
		}
		int addId = int.Parse(s);
		int myId = PopUserManager.main.popUser.userId;
		if(myId == addId) {
			return;
		}
		MySocket.main.SocketSuccess += OnAddNearbySuccess2;
		MySocket.main.SocketFailed += OnAddNearbyFail2;
		
		// Uses a different request type from the panel's add button, though the resulting tips are
		// the same.
		Request addFriend = new RequestAddSnsFriends(myId, addId);
		MySocket.main.Send(addFriend);
	}
	
	//成功
	private static void OnAddNearbySuccess2(object sender, System.EventArgs e)
	{
		Debug.Log("OnAddNearbySuccess2");
		MySocket.main.SocketSuccess -= OnAddNearbySuccess2;
		MySocket.main.SocketFailed -= OnAddNearbyFail2;
		
		//提示
		UIAssistant.main.ShowTips("FriendRequestSent");
	}
	//失败
	private static void OnAddNearbyFail2(object sender, System.EventArgs e)
	{
		Debug.Log("OnAddNearbyFail2");
		MySocket.main.SocketSuccess -= OnAddNearbySuccess2;
		MySocket.main.SocketFailed -= OnAddNearbyFail2;

		//提示
		UIAssistant.main.ShowTips("FriendRequestError");
	}
	
	//message暂存
	private static System.EventArgs message = null;
}
