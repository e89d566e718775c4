/*
 * Lists incoming friend-request mails in a scroll content and lets the player accept or decline
 * them, one at a time or all together. Each request subscribes a success and a failure handler to
 * MySocket.main, and whichever handler runs unsubscribes both, so only the reply to that request
 * is handled; OnDisable drops all of them. A fetched reply is kept in static fields shared by
 * every instance, and a fetch within 60 * 1000 time units of the last send replays that cached
 * reply instead of going to the server. The friendRed and messageRed markers are shown while items
 * are listed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MessagePanel : MonoBehaviour 
{
	public RectTransform contentTransform;
	/// <summary>
	/// Mails from the last successful fetch; accept-all walks this list.
	/// </summary>
	List<PopMail> userList;
	/// <summary>
	/// Sender id of the latest accept or decline; a second request sent before the first reply
	/// overwrites it, and the reply removes the item for whichever id is stored then.
	/// </summary>
	private int removeId;
	/// <summary>
	/// When set, the next accept success clears the whole list instead of one item.
	/// </summary>
	private bool removeAll = false;
	public GameObject addFriendPanel;
	public GameObject friendRed;
	public GameObject messageRed;

    /// <summary>
    /// Time of the last sent fetch, compared against ScoreScroll.GetTime(); static, so the window
    /// spans panel instances.
    /// </summary>
    private static long messageTime = 0;

    void OnEnable()
    {
        // Clears any pending accept-all flag, then rebuilds the list from empty so items from an
        // earlier opening are not doubled.
        removeAll = false;
        RemoveAllItem();
        SendGetMessageRequest();
    }

    void OnDisable()
    {
        MySocket.main.SocketSuccess -= OnGetMessageSuccess;
        MySocket.main.SocketFailed -= OnGetMessageFail;
        
        MySocket.main.SocketSuccess -= OnAcceptFriendSuccess;
        MySocket.main.SocketFailed -= OnAcceptFriendFail;

        MySocket.main.SocketSuccess -= OnDeclineFriendSuccess;
        MySocket.main.SocketFailed -= OnDeclineFriendFail;
    }

	void AddItem(PopMail u)
	{
		GameObject item = ContentAssistant.main.GetItem("FriendMessage", true);
		FriendMessageItem friendItem = item.GetComponent<FriendMessageItem>();
		friendItem.Init(u);

		// The content grows by each item's height, so a content 300 high with a 100-high item
		// becomes 400.
		float position = contentTransform.sizeDelta.y + friendItem.GetComponent<RectTransform>().sizeDelta.y;
		contentTransform.sizeDelta = new Vector2(contentTransform.sizeDelta.x, position);

		friendItem.transform.SetParent( contentTransform );
		friendItem.transform.localScale = new Vector3(1, 1, 1);
	}

	public void RemoveItem(int userId)
	{
		// Includes inactive items; matches on sender id, and only the first match is removed and
		// its height subtracted.
		foreach (FriendMessageItem fi in GetComponentsInChildren<FriendMessageItem>(true))
		{
			if (fi.userId == userId)
			{
				// reset content size
				float itemHeight = fi.GetComponent<RectTransform>().sizeDelta.y;
				float contentHeight = contentTransform.sizeDelta.y - itemHeight;
				float contentWidth = contentTransform.sizeDelta.x;
				contentTransform.sizeDelta = new Vector2(contentWidth, contentHeight);
				ContentAssistant.main.DestroyItem(fi.gameObject);
				break;
			}
		}
		// The markers are hidden once fewer than two items are counted.
		if (GetItemNum() < 2)
		{
			SetRed(false);
		}
	}

	public void RemoveAllItem()
	{
		foreach (FriendMessageItem fi in GetComponentsInChildren<FriendMessageItem>(true))
		{
			Destroy(fi.gameObject);
		}
		// reset content size
		float resetHeight = 0;
		float resetWidth = contentTransform.sizeDelta.x;
		contentTransform.sizeDelta = new Vector2(resetWidth, resetHeight);
		SetRed(false);
	}

	public void SendGetMessageRequest()
	{		
        long now = ScoreScroll.GetTime();
        // Sends only when more than 60 * 1000 has passed since messageTime; otherwise the else
        // branch hands the cached reply straight to the success handler.
        if ((now - messageTime) > (60 * 1000))
        {
            messageTime = now;
            int userId = PopUserManager.main.popUser.userId;
            MySocket.main.SocketSuccess += OnGetMessageSuccess;
            MySocket.main.SocketFailed += OnGetMessageFail;
            Request req = new RequestGetMessage(userId);
            MySocket.main.Send(req);
        }
        else
        {
            MySocket.main.SocketSuccess += OnGetMessageSuccess;
            MySocket.main.SocketFailed += OnGetMessageFail;
            this.OnGetMessageSuccess(null, message);
        }        
    }

    /// <summary>
    /// Last reply received, replayed by the cached path; while it is null the handler adds nothing.
    /// </summary>
    static EventArgs message = null;

    void OnGetMessageSuccess(object sender, EventArgs e)
    {
        Debug.Log("OnGetMessageSuccess");
        MySocket.main.SocketSuccess -= OnGetMessageSuccess;
        MySocket.main.SocketFailed -= OnGetMessageFail;
        message = e;
        PopMails userList = e as PopMails;
        // Names are resolved through RankPanel.getName and written back into each mail before its
        // item is built.
        if (userList != null)
        {
            this.userList = userList.content;
            int count = this.userList.Count;
            for (int i = 0; i < count; i++)
			{
				this.userList[i].senderName = RankPanel.getName(this.userList[i].senderName, this.userList[i].senderId);
				AddItem(this.userList[i]);
			}

            SetRed(count > 0);
		}
        // Reset to 0 after a reply, so the next call compares against 0 rather than this fetch's
        // time; only a failed fetch keeps the window.
        messageTime = 0;
    }

	void OnGetMessageFail(object sender, EventArgs e)
	{
		Debug.Log("OnGetMessageFail");
		MySocket.main.SocketSuccess -= OnGetMessageSuccess;
		MySocket.main.SocketFailed -= OnGetMessageFail;
	}

	public void clickAcceptAll()
	{
		// One accept request per listed mail; they share removeAll, so the first success to arrive
		// clears every item.
		removeAll = true;
		int count = userList.Count;
		for (int i = 0; i < count; i++)
		{
			Debug.Log(userList[i].id);
			SendAcceptFriendRequest(userList[i].id, userList[i].senderId);
		}
	}

	public void SendAcceptFriendRequest(int mailId, int senderId)
	{
		removeId = senderId;
		int userId = PopUserManager.main.popUser.userId;
		MySocket.main.SocketSuccess += OnAcceptFriendSuccess;
		MySocket.main.SocketFailed += OnAcceptFriendFail;
		Request req = new RequestAcceptFriend(userId, mailId);
		MySocket.main.Send(req);
	}

	void OnAcceptFriendSuccess(object sender, EventArgs e)
	{
		Debug.Log("OnAcceptFriendSuccess");
		MySocket.main.SocketSuccess -= OnAcceptFriendSuccess;
		MySocket.main.SocketFailed -= OnAcceptFriendFail;
		if (removeAll)
		{
			removeAll = false;
			RemoveAllItem();
		}
		else
		{
			RemoveItem(removeId);
		}
	}

	void OnAcceptFriendFail(object sender, EventArgs e)
	{
		Debug.Log("OnAcceptFriendFail");
		MySocket.main.SocketSuccess -= OnAcceptFriendSuccess;
		MySocket.main.SocketFailed -= OnAcceptFriendFail;
	}

	public void SendDeclineFriendRequest(int mailId, int senderId)
	{
		removeId = senderId;
		int userId = PopUserManager.main.popUser.userId;
		MySocket.main.SocketSuccess += OnDeclineFriendSuccess;
		MySocket.main.SocketFailed += OnDeclineFriendFail;
		Request req = new RequestDeclineFriend(userId, mailId);
		MySocket.main.Send(req);
	}

	void OnDeclineFriendSuccess(object sender, EventArgs e)
	{
		Debug.Log("OnDeclineFriendSuccess");
		MySocket.main.SocketSuccess -= OnDeclineFriendSuccess;
		MySocket.main.SocketFailed -= OnDeclineFriendFail;
		RemoveItem(removeId);
	}

	void OnDeclineFriendFail(object sender, EventArgs e)
	{
		Debug.Log("OnDeclineFriendFail");
		MySocket.main.SocketSuccess -= OnDeclineFriendSuccess;
		MySocket.main.SocketFailed -= OnDeclineFriendFail;
	}

	int GetItemNum()
	{
		int count = 0;
		foreach (FriendMessageItem fi in GetComponentsInChildren<FriendMessageItem>(true))
		{
			count++;
		}
		return count;
	}

	void SetRed(bool b)
	{
		friendRed.SetActive(b);
		messageRed.SetActive(b);
	}
}
