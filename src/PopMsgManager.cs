/*
 * Fetches and sends chat messages over the shared socket and keeps every received message in one
 * list in arrival order. A coroutine started in OnEnable polls every 30 seconds: the full history
 * is loaded once, guarded by isIniting and isInited, and later rounds fetch only new messages,
 * both appended to the list. Results are reported through static Action hooks that start as empty
 * lambdas, so invoking them needs no null check. GetMessages hands out the part of the list after
 * a given position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalbeVo;

public class PopMsg : EventArgs
{
    public List<ChatMessage> content;
}

public class ChatMessage
{
    public int id;

    public int userId;

    public string content;

    public long time;

    public int messageType;

    public int state;
}

public class PopMsgManager : MonoBehaviour
{
    public static PopMsgManager main;
    /// <summary>
    /// Loaded messages, history first and then each batch of new ones; the code only appends to
    /// this list.
    /// </summary>
    private List<ChatMessage> msgs;

    public static Action onGetMessageSuccess = () => { };
    public static Action onGetMessageFail = () => { };
    public static Action onSendMessageSuccess = () => { };
    public static Action onSendMessageFail = () => { };

    /// <summary>
    /// isIniting is true while the history request is in flight; isInited turns true once it has
    /// succeeded and gates GetMessagetNew.
    /// </summary>
    private bool isInited;
    private bool isIniting;

    void Awake()
    {
        main = this;
        isInited = false;
        isIniting = false;
        msgs = new List<ChatMessage>();
    }

    void OnEnable()
    {
        StartCoroutine(StartCheckMessage());
    }

    /// <summary>
    /// The first poll happens 30 seconds after enabling. In a round before history has arrived,
    /// GetMessagetAll sends the history request and GetMessagetNew fails at once because isInited
    /// is still false. Once history has loaded, GetMessagetAll reports failure and only the
    /// new-message request is sent.
    /// </summary>
    private System.Collections.IEnumerator StartCheckMessage()
    {
        while (true)
        {
            yield return new WaitForSeconds(30);
            PopMsgManager.main.GetMessagetAll();
            PopMsgManager.main.GetMessagetNew();
        }
    }

    /// <summary>
    /// Loads the full history at most once. Any call made while loading is in progress, or after it
    /// has finished, reports failure at once instead of sending, and leaves a load in progress be.
    /// </summary>
    public void GetMessagetAll()
    {
        if (isInited || isIniting)
        {
            onGetMessageFail();
            return;
        }

        // A missing user or userId 0 goes through the failure handler, which also clears
        // isIniting; unsubscribing there does nothing because nothing was subscribed yet.
        if (PopUserManager.main.popUser == null)
        {
            OnGetMessagetAllFail(null, null);
            return;
        }

        if (PopUserManager.main.popUser.userId == 0)
        {
            OnGetMessagetAllFail(null, null);
            return;
        }

        isIniting = true;

        MySocket.main.SocketSuccess += OnGetMessagetAllSuccess;
        MySocket.main.SocketFailed += OnGetMessagetAllFail;
        var userId = PopUserManager.main.popUser.userId;
        var request = new RequestMessageGetAll(userId);

        MySocket.main.Send(request);
    }

    void OnGetMessagetAllSuccess(object sender, EventArgs e)
    {
        // Another request's reply that comes first is passed over.
        if (!(e is PopMsg))
        {
            return;
        }
        Debug.Log("OnGetMessagetAllSuccess");
        MySocket.main.SocketSuccess -= OnGetMessagetAllSuccess;
        MySocket.main.SocketFailed -= OnGetMessagetAllFail;
        isInited = true;
        isIniting = false;
        var popMsg = e as PopMsg;
        if (popMsg != null)
        {
            msgs.AddRange(popMsg.content);
            onGetMessageSuccess();  
        }
    }

    void OnGetMessagetAllFail(object sender, EventArgs e)
    {
        Debug.Log("OnGetMessagetAllFail!");
        MySocket.main.SocketSuccess -= OnGetMessagetAllSuccess;
        MySocket.main.SocketFailed -= OnGetMessagetAllFail;
        // Clearing isIniting lets the next poll retry the history load.
        isIniting = false;
        onGetMessageFail();
    }

    public void GetMessagetNew()
    {
        // New messages are only requested after the history has loaded, so they land after it in
        // msgs.
        if (!isInited)
        {
            OnGetMessagetNewFail(null, null);
            return;
        }

        if (PopUserManager.main.popUser == null)
        {
            OnGetMessagetNewFail(null, null);
            return;
        }

        if (PopUserManager.main.popUser.userId == 0)
        {
            OnGetMessagetNewFail(null, null);
            return;
        }

        MySocket.main.SocketSuccess += OnGetMessagetNewSuccess;
        MySocket.main.SocketFailed += OnGetMessagetNewFail;
        var userId = PopUserManager.main.popUser.userId;
        var request = new RequestMessageGetNew(userId);
        MySocket.main.Send(request);
    }

    void OnGetMessagetNewSuccess(object sender, EventArgs e)
    {
        if (!(e is PopMsg))
        {
            return;
        }
        Debug.Log("OnGetMessagetNewSuccess!");
        MySocket.main.SocketSuccess -= OnGetMessagetNewSuccess;
        MySocket.main.SocketFailed -= OnGetMessagetNewFail;
        isInited = true;
        isIniting = false;

        var popMsg = e as PopMsg;
        if (popMsg != null)
        {
            msgs.AddRange(popMsg.content);
            onGetMessageSuccess();
        }
    }

    void OnGetMessagetNewFail(object sender, EventArgs e)
    {
        Debug.Log("OnGetMessagetNewFail!");
        MySocket.main.SocketSuccess -= OnGetMessagetNewSuccess;
        MySocket.main.SocketFailed -= OnGetMessagetNewFail;
        onGetMessageFail();
    }

    /// <summary>
    /// The sent text is not added to msgs here; it reaches the list only through a later fetch that
    /// returns it.
    /// </summary>
    public void SendChatMessage(string message)
    {
        if (PopUserManager.main.popUser == null)
        {
            OnSendMessagetFail(null, null);
            return;
        }

        if (PopUserManager.main.popUser.userId == 0)
        {
            OnSendMessagetFail(null, null);
            return;
        }

        MySocket.main.SocketSuccess += OnSendMessagetSuccess;
        MySocket.main.SocketFailed += OnSendMessagetFail;
        var userId = PopUserManager.main.popUser.userId;
        var request = new RequestMessageSend(userId, message);
        MySocket.main.Send(request);
    }

    void OnSendMessagetSuccess(object sender, EventArgs e)
    {
        Debug.Log("OnSendMessagetSuccess!");
        MySocket.main.SocketSuccess -= OnSendMessagetSuccess;
        MySocket.main.SocketFailed -= OnSendMessagetFail;
        onSendMessageSuccess();
    }

    void OnSendMessagetFail(object sender, EventArgs e)
    {
        Debug.Log("OnSendMessagetFail!");
        MySocket.main.SocketSuccess -= OnSendMessagetSuccess;
        MySocket.main.SocketFailed -= OnSendMessagetFail;
        onSendMessageFail();
    }

    /// <summary>
    /// Returns the messages after position index, for a caller that holds the position of the last
    /// one it has. With 5 messages and index 2, retCount is 5-2-1 = 2 and positions 3 and 4 are
    /// returned. Index 4 gives an empty list, index -1 gives every message, and an index at or past
    /// the count returns an empty list.
    /// </summary>
    public List<ChatMessage> GetMessages(int index)
    {
        List<ChatMessage> result = new List<ChatMessage>();
        if (index >= msgs.Count)
            return result;

        int retCount = msgs.Count - index - 1;
        result.AddRange(msgs.GetRange(index + 1, retCount));
        return result;
    }
}
