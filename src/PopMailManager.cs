/*
 * Keeps the player's mailbox as fetched from the server and lets UI code fetch it, claim one or
 * all gifts, and drop mails, reporting each outcome through C# events. CheckAllMail first makes
 * sure the SDK user is logged in, waiting on its login events if needed, and only then sends the
 * fetch over the shared socket. Each socket call subscribes its own success and failure handlers
 * just before sending, and the handler that runs removes both. Deleting works on the cached list
 * only and sends no request. Awake publishes the instance as main, so callers depend on the
 * component having awoken first.
 */
using System;
using System.Collections.Generic;
using RalbeVo;
using JsonFx.Json;
using UnityEngine;
using PopFish;

public class PopMails : EventArgs
{
    public List<PopMail> content;
}

public class PopMail : EventArgs
{
    public int id;

    public int userId;

    public int senderId;

    public int type;

    public string title;

    public string content; 

    public string gift;

    public long status;

    public long sendTime;

    public long expireTime;

    public string senderName;

    public string senderIcon;

    public List<GameItemWithNum> gifts = new List<GameItemWithNum>();

    /// <summary>
    /// Parses gift as comma-separated "type:count" pairs; "3:2,5:1" yields two entries with counts
    /// 2 and 1. A piece that does not split into exactly two parts, such as "7" or an empty piece,
    /// is skipped, while a non-numeric part makes int.Parse throw. Entries are appended, so
    /// whatever gifts already holds is kept.
    /// </summary>
    public void translateToGiftItem()
    {
        string[] items = gift.Split(',');
        foreach (string item in items)
        {
            string[] temp = item.Split(':');
            if (temp.Length == 2)
            {
                GameItemWithNum giwn = new GameItemWithNum();
                // The numeric type is cast to ItemType and converted to the string id that
                // GameItemWithNum stores.
                giwn.itemId = PopUtils.ConvertItemTypeString((ItemType)(int.Parse(temp[0])));
                giwn.itemNum = int.Parse(temp[1]);
                gifts.Add(giwn);
            }
        }
    }

    public enum MailType : int
    {
        /**
   * Pop通知信件
   */
        GIFT = 0,

        LIVES = 1,
    }

}

public class PopMailManager : MonoBehaviour
{
    #region myEvent
    // 完成处理成功后，处理回调
    public event EventHandler GetAllMailSuccessCallBack;
    public event EventHandler GetAllMailFailedCallBack;
    // 完成处理成功后，处理回调
    public event EventHandler GetGiftSuccessCallBack;
    public event EventHandler GetGiftFailedCallBack;
    // 完成处理成功后，处理回调
    public event EventHandler GetAllGiftSuccessCallBack;
    public event EventHandler GetAllGiftFailedCallBack;

    public event EventHandler MailDeleteCallBack;
    // award delete
    public event EventHandler MailDeleteAllCallBack;
    #endregion

    /// <summary>
    /// Set in Awake; other classes reach the manager through it.
    /// </summary>
    public static PopMailManager main = null;

    // 判断是否已经初始化
    public bool isInited = false;
    /// <summary>
    /// Cache of the last successful fetch; it stays null until then, and while it is null both
    /// delete methods do nothing.
    /// </summary>
    public PopMails mPopMails = null;

    /// <summary>
    /// When the user is not logged in, the fetch is put off until OnUserLoginSuccess. A login
    /// already under way is only joined, otherwise SynUserData starts one, and a failed login
    /// raises GetAllMailFailedCallBack instead.
    /// </summary>
    public void CheckAllMail()
    {
        // 协议中心用户未登录
        if (SpineSDKUserMgr.main.isLoggedin == false)
        {
            if (SpineSDKUserMgr.main.isLogging)
            {
                SpineSDKUserMgr.main.RequestSuccess += OnUserLoginSuccess;
                SpineSDKUserMgr.main.RequestFailed += OnUserLoginFailed;
                return;
            }
            else 
            {
                SpineSDKUserMgr.main.RequestSuccess += OnUserLoginSuccess;
                SpineSDKUserMgr.main.RequestFailed += OnUserLoginFailed;
                SpineSDKUserMgr.main.SynUserData();
                return;
            }
            
        }
        SendCheckAllMailRequest();
    }

    public void GetGift(int mailId)
    {
        SendGetGiftRequest(mailId);
    }

    public void GetAllGift()
    {
        SendGetGiftAllRequest();
    }

    public void DeleteGift(int mailId)
    {
        if (mPopMails != null)
        {
            // An id that is not in the cache leaves the list alone and raises no event.
            PopMail findMail = mPopMails.content.Find(obj => obj.id == mailId);
            if (findMail != null)
            {
                mPopMails.content.Remove(findMail);

                // The removed mail itself is the event argument, since PopMail derives from
                // EventArgs.
                if (MailDeleteCallBack != null)
                {
                    //处理一个变量就OK,然后触发事件；
                    MailDeleteCallBack(this, findMail);
                }
            }
        }
    }

    public void DeleteAllGift()
    {
        if (mPopMails != null)
        {
            mPopMails.content.Clear();
            // Listeners get null as the args here, not EventArgs.Empty.
            if (MailDeleteAllCallBack != null)
            {
                //处理一个变量就OK,然后触发事件；
                MailDeleteAllCallBack(this, null);
            }
        }
    }

    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// Both login handlers are removed first, so a later login does not trigger another mail fetch.
    /// </summary>
    void OnUserLoginSuccess(object sender, EventArgs e)
    {
        SpineSDKUserMgr.main.RequestSuccess -= OnUserLoginSuccess;
        SpineSDKUserMgr.main.RequestFailed -= OnUserLoginFailed;
        SendCheckAllMailRequest();
    }
    void OnUserLoginFailed(object sender, EventArgs e)
    {
        SpineSDKUserMgr.main.RequestSuccess -= OnUserLoginSuccess;
        SpineSDKUserMgr.main.RequestFailed -= OnUserLoginFailed;
        if (GetAllMailFailedCallBack != null)
        {
            //处理一个变量就OK,然后触发事件；
            GetAllMailFailedCallBack(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Success and failure handlers are attached to the shared socket events before sending. The
    /// success handler passes over any other reply that completes first; each handler removes both
    /// when it takes its reply.
    /// </summary>
    void SendCheckAllMailRequest()
    {
        int userId = PopUserManager.main.popUser.userId;
        string language = SpineSDK.main.SDKGetCurrentLanguage();
        MySocket.main.SocketSuccess += OnGetAllMailSuccess;
        MySocket.main.SocketFailed += OnGetAllMailFail;
        Request checkMailMessage = new RequestMailGetAll(userId, language);
        MySocket.main.Send(checkMailMessage);
    }
    void OnGetAllMailSuccess(object sender, EventArgs e)
    {
        if (!(e is PopMails))
        {
            return;
        }
        MySocket.main.SocketSuccess -= OnGetAllMailSuccess;
        MySocket.main.SocketFailed -= OnGetAllMailFail;

        PopMails checkMailPopMessage = e as PopMails;
        if (checkMailPopMessage != null)
        {
            // After the type test above the cast cannot yield null, so the cache is replaced by
            // the newly received list on every accepted reply.
            mPopMails = checkMailPopMessage;
        }

        // Listeners receive the cached PopMails as the event args.
        if (GetAllMailSuccessCallBack != null)
        {
            //处理一个变量就OK,然后触发事件；
            GetAllMailSuccessCallBack(this, mPopMails);
        }
    }

    void OnGetAllMailFail(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnGetAllMailSuccess;
        MySocket.main.SocketFailed -= OnGetAllMailFail;
        if (GetAllMailFailedCallBack != null)
        {
            //处理一个变量就OK,然后触发事件；
            GetAllMailFailedCallBack(this, EventArgs.Empty);
        }
    }

    void SendGetGiftRequest(int mailId)
    {
        int userId = PopUserManager.main.popUser.userId;
        MySocket.main.SocketSuccess += OnGetGiftSuccess;
        MySocket.main.SocketFailed += OnGetGiftFail;
        Request getGiftMessage = new RequestMailGetGift(userId, mailId);
        MySocket.main.Send(getGiftMessage);
    }
    void OnGetGiftSuccess(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnGetGiftSuccess;
        MySocket.main.SocketFailed -= OnGetGiftFail;
        // Listeners receive the socket's reply args unchanged.
        GetGiftSuccessCallBack(this, e);
    }

    void OnGetGiftFail(object sender, EventArgs e )
    {
        MySocket.main.SocketSuccess -= OnGetGiftSuccess;
        MySocket.main.SocketFailed -= OnGetGiftFail;
        GetGiftFailedCallBack(this, null);
    }

    void SendGetGiftAllRequest()
    {
        int userId = PopUserManager.main.popUser.userId;
        // Removing before adding leaves a single subscription per handler even when this is called
        // again before a reply arrives; removing a handler that is not subscribed does nothing.
        MySocket.main.SocketSuccess -= OnGetAllGiftSuccess;
        MySocket.main.SocketFailed -= OnGetAllGiftFail;
        MySocket.main.SocketSuccess += OnGetAllGiftSuccess;
        MySocket.main.SocketFailed += OnGetAllGiftFail;
        Request getAllGiftMessage = new RequestMailGetAllGift(userId);
        MySocket.main.Send(getAllGiftMessage);
    }

    void OnGetAllGiftSuccess(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnGetAllGiftSuccess;
        MySocket.main.SocketFailed -= OnGetAllGiftFail;
        // The reply args are passed through to listeners unchanged.
        GetAllGiftSuccessCallBack(this, e);
    }

    void OnGetAllGiftFail(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnGetAllGiftSuccess;
        MySocket.main.SocketFailed -= OnGetAllGiftFail;
        GetAllGiftFailedCallBack(this, null);
    }
}
