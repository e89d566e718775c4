/*
 * Adapts the Oppo Android bridge to SDKCenter's login, pay, user-info, sns-user and exit
 * interfaces. Each request stores the caller's callbacks in the matching events and calls a Java
 * method on the bridge. The result comes back as a mark or JSON string through SDKCenter, which
 * calls LoginReslut, PayReslut, RecvUserInfo or RecvSnsUserInfo, so these must follow their
 * request. Without a bridge, most requests answer themselves at once with a fixed mark.
 * OppoOrderAssistant builds the order JSON and keeps the current order id that PayReslut reports
 * to the game server; RecvSnsUserInfo syncs the Oppo account and enters the game scene on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OppoSDK : SDKBase, ISDKLogin, ISDKPay, ISDKGetUserInfo, ISDKGetSnsUserInfo, ISDKExit
{
    public event SDKCenter.CallBack LoginSuccess;
    public event SDKCenter.CallBack LoginFaild;
    public event SDKCenter.CallBack PaySuccess;
    public event SDKCenter.CallBack PayFaild;
    public event SDKCenter.CallBack GetUserInfoSuccess;
    public event SDKCenter.CallBack GetUserInfoFaild;
    public event SDKCenter.CallBack GetSnsUserInfoSuccess;
    public event SDKCenter.CallBack GetSnsUserInfoFaild;

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="LoginSuccessCallback"></param>
    /// <param name="LoginfaildCallback"></param>
    public void Login(SDKCenter.CallBack LoginSuccessCallback, SDKCenter.CallBack LoginfaildCallback)
    {
            // Stored as the events, replacing earlier ones, because LoginReslut invokes them
            // later.
            LoginSuccess = LoginSuccessCallback;
            LoginFaild = LoginfaildCallback;
            if (ajo != null)
            {
                ajo.Call("OppoLogin");
            }
            else if (SDKCenter.Instance.isDebug)
            {

                // Without a bridge, debug mode reports "1" and any other mode reports "0". Either
                // way the result arrives synchronously, before Login returns.
                LoginReslut("1");
            }
            else
            {
                LoginReslut("0");
            }
    }

    /// <summary>
    /// 登录回调函数
    /// </summary>
    /// <param name="mark"></param>
    public void LoginReslut(string mark)
    {
        // Debug mode forces success whatever the mark. Otherwise only "0" means failure, so "1" or
        // "abc" both succeed.
        if (mark != "0" || SDKCenter.Instance.isDebug)
        {
            LoginSuccess.Invoke();
        }
        else
        {
            LoginFaild.Invoke();
        }

    }

    /// <summary>
    /// 调起充值
    /// </summary>
    /// <param name="OrderJson"></param>
    /// <param name="PaySuccess"></param>
    /// <param name="PayFaild"></param>
    public void Pay(string OrderJson, SDKCenter.CallBack PaySuccess, SDKCenter.CallBack PayFaild)
    {
        this.PayFaild = PayFaild;
        this.PaySuccess = PaySuccess;
        // Without a bridge, Pay answers with mark "0". PayReslut treats that as failure unless
        // debug mode is on.
        if (ajo != null)
        {
                ajo.Call("OppoPay", OrderJson);
        }
        else
        {
            //测试用代码
            PayReslut("0");
        }
    }

    /// <summary>
    /// 支付回调函数
    /// </summary>
    /// <param name="mark"></param>
    public void PayReslut(string mark)
    {
        // Same rule as LoginReslut. On success the caller's callback runs first. Then a
        // RequestOppoComplete carrying the current popUser id and the order id kept by
        // OppoOrderAssistant.DoPay is sent over the socket, so CurrentOrder should have been set
        // by DoPay.
        if (mark != "0" || SDKCenter.Instance.isDebug)
        {
            PaySuccess.Invoke();
            RequestOppoComplete OppoComplete = new RequestOppoComplete(PopUserManager.main.popUser.userId, OppoSDK.OppoOrderAssistant.CurrentOrder);
            MySocket.main.Send(OppoComplete);
        }
        else
        {
            PayFaild.Invoke();
        }
    }

    //Oppo支付回调结果
    public class OppoPayReslut
    {
        public string popUser;
        public string iap;
        public string purchaseId;
    }

    /// <summary>
    /// 支付订单号,可以统一管理
    /// </summary>
    public class OppoOrderAssistant
    {
        /// <summary>
        /// Order id of the purchase in progress. DoPay sets it, and it is read when completion is
        /// reported to the server.
        /// </summary>
        public static string CurrentOrder;
        /// <summary>
        /// Index of the chosen price. DoPay reads it as it stands, and both of DoPay's result
        /// callbacks reset it to 0.
        /// </summary>
        public static int priceInt=0;
        /// <summary>
        /// 继续订单
        /// </summary>
        /// <param name="CurrentOrder"></param>
        public static void DoPay(string CurrentOrder)
        {
            Debug.LogError("当前使用 OppoSDK");
            OppoSDK.OppoOrderAssistant.CurrentOrder = CurrentOrder;
            // The amount is priceInt * 100, so priceInt 6 gives 600. The product name is
            // Price_currency[6] followed by a fixed suffix, and the last argument is the callback
            // URL handed to Oppo.
            OppoOrder order = new OppoOrder(CurrentOrder, priceInt * 100, BerryStoreAssistant.main.Price_currency[priceInt] + "金砖", "http://203.0.113.10:8080/popfish/PaymentOppo");
            // Goes through SDKCenter.SDKPay, which reaches Pay above when Oppo is the active SDK;
            // these two delegates become the PaySuccess and PayFaild events.
            SDKCenter.Instance.SDKPay(JsonUtility.ToJson(order), delegate ()
            {
                Debug.LogError("购买成功");
                priceInt = 0;
            }, delegate ()
            {
                Debug.LogError("购买失败");
                priceInt = 0;
            });
            // Logged only after SDKPay returns. Without a bridge, the pay result has already run
            // by then.
            Debug.LogError(JsonUtility.ToJson(order));
        }

        /// <summary>
        /// Waits 15 seconds, then sends the same RequestOppoComplete as PayReslut, using
        /// CurrentOrder as it is at send time.
        /// </summary>
        static IEnumerator completeing()
        {
            Debug.LogError("开始轮询！");
            yield return new WaitForSeconds(15f);
            Debug.LogError("开始发送！" + PopUserManager.main.popUser.userId + CurrentOrder);
            RequestOppoComplete OppoComplete = new RequestOppoComplete(PopUserManager.main.popUser.userId, OppoSDK.OppoOrderAssistant.CurrentOrder);
            MySocket.main.Send(OppoComplete);
        }
        /// <summary>
        /// 请求支付完成，
        /// </summary>
        public static void completeOrder()
        {
            // Starts completeing through the static Coroutiner helper; nothing here waits for it
            // to finish.
            Coroutiner.StartCoroutine(completeing());
        }
    }

    public class OppoCurrentOrder
    {

        public string content = string.Empty;
    }

    /// <summary>
    /// Oppo传回结果
    /// </summary>
    public class OppoSnsUserInfo
    {
        /// <summary>
        /// Field names are the JSON keys. RecvSnsUserInfo uses ssoid and userName.
        /// </summary>
        public string emial;
        public string userName;
        public string mobile;
        public string ssoid;
    }

    /// <summary>
    /// Oppo用户
    /// </summary>
    public class OppoUserInfo
    {
        public string token;
        public string ssoid;
    }

    /// <summary>
    /// Token and ssoid from the last successful RecvUserInfo. SDKCenter.GetUserInfo returns this
    /// when Oppo is active, and it keeps its old value when parsing fails.
    /// </summary>
    public OppoUserInfo TokenSsoidUserInfo;
    /// <summary>
    /// 获取用户信息
    /// </summary>
    /// <param name="GetUserInfoSuccessCallback"></param>
    /// <param name="GetUserInfoFaildCallback"></param>
    public void GetUserInfo(SDKCenter.CallBack GetUserInfoSuccessCallback, SDKCenter.CallBack GetUserInfoFaildCallback)
    {
        GetUserInfoSuccess = GetUserInfoSuccessCallback;
        GetUserInfoFaild = GetUserInfoFaildCallback;
        if (ajo != null)
        {
            ajo.Call("OppoGetUserInfo");
        }else
        {
            // Without a bridge, "0" is the failure mark, so the failure callback runs at once.
            RecvUserInfo("0");
        }
    }

    /// <summary>
    /// Serialised to JSON in DoPay and passed to the bridge. The amount is the price index times
    /// 100.
    /// </summary>
    public class OppoOrder
    {
        public string orderID;
        public int amount;
        public string productName;
        public string callBackUrl;
        public OppoOrder(string Orderid ,int _amount, string _productName, string _CallBackUrl)
        {
            amount = _amount;
            productName = _productName;
            callBackUrl = _CallBackUrl;
            orderID = Orderid;
        }
    }

   
    public void RecvUserInfo(string json)
    {
        // "0" means failure; any other string is parsed as OppoUserInfo. A parse error goes to the
        // failure callback, and each event is null-checked before it is invoked.
        if (json != "0")
        {
            try
            {
                TokenSsoidUserInfo = JsonUtility.FromJson<OppoUserInfo>(json);
                if (GetUserInfoSuccess != null)
                {
                    GetUserInfoSuccess.Invoke();
                }
            } catch
            {
                if (GetUserInfoFaild != null)
                {
                    GetUserInfoFaild.Invoke();
                }
            }
        }else if (GetUserInfoFaild != null)
        {
            GetUserInfoFaild.Invoke();
        }
    }

    /// <summary>
    /// 获取第三方账号信息
    /// </summary>
    /// <param name="GetUserInfoSuccessCallback"></param>
    /// <param name="GetUserInfoFaildCallback"></param>
    public void GetSnsUserInfo(SDKCenter.CallBack GetUserInfoSuccessCallback, SDKCenter.CallBack GetUserInfoFaildCallback)
    {
        // Only the success callback is kept, for RecvSnsUserInfo. The failure callback runs only
        // when there is no bridge.
        GetSnsUserInfoSuccess = GetUserInfoSuccessCallback;
        if (ajo != null)
        {
            ajo.Call("OppoGet");
        }
        else if (GetUserInfoFaildCallback != null)
        {
            GetUserInfoFaildCallback.Invoke();
        }
    }
    /// <summary>
    /// 获取Oppo用户信息
    /// </summary>
    /// <param name="jsonString">Android 传出来的信息</param>
    public void RecvSnsUserInfo(string jsonString)
    {
        // Success is reported as soon as the JSON parses, before the account sync. A parse error
        // throws out to SDKCenter.SDKSnsUserReslut's catch before anything is subscribed.
        OppoSnsUserInfo snsUserInfo = JsonUtility.FromJson<OppoSnsUserInfo>(jsonString);
        if (GetSnsUserInfoSuccess != null)
        {
            GetSnsUserInfoSuccess.Invoke();
        }
        // Handlers are added before the sync request, and each handler removes both on the first
        // reply.
        SpineSDKUserMgr.main.RequestFailed += SysUserFaild;
        SpineSDKUserMgr.main.RequestSuccess += SysUserSuccess;
        SpineSDKUserMgr.main.SynUserInGameData((int)SnsBase.SnsType.OPPO, snsUserInfo.ssoid, snsUserInfo.userName, string.Empty, null, null);
    }
    private void SysUserSuccess(object sender, System.EventArgs e)
    {
        SpineSDKUserMgr.main.RequestSuccess -= this.SysUserSuccess;
        SpineSDKUserMgr.main.RequestFailed -= this.SysUserFaild;
        Debug.LogError("Oppo绑定用户成功 进入游戏！");
        // Enters the game scene on every success, without checking the current scene.
        StartPage.main.GotoGameScene();
    }

    private void SysUserFaild(object sender, System.EventArgs e)
    {
        SpineSDKUserMgr.main.RequestSuccess -= this.SysUserSuccess;
        SpineSDKUserMgr.main.RequestFailed -= this.SysUserFaild;
        Debug.LogError("Oppo绑定用户失败");
    }

    public void Refesh()
    {
        
    }

    public void GameExit()
    {
        // Exit is left to the Java OppoExit method; without a bridge nothing happens.
        if (ajo != null)
        {
            ajo.Call("OppoExit");
        }
    }
}
