/*
 * Adapts the Meizu Android bridge to the SDK interfaces that SDKCenter casts to. Login and Pay
 * forward calls to the Java object inherited from SDKBase. SDKCenter later routes sns-user JSON to
 * RecvSnsUserInfo and pay marks to PayReslut. RecvSnsUserInfo keeps the parsed user in the static
 * Userinfo, subscribes to SpineSDKUserMgr's request events and asks it to sync the account;
 * whichever handler fires removes both subscriptions. Pay stores its callbacks before the bridge
 * call, so PayReslut has to follow a Pay. GetUserInfo, GetSnsUserInfo and RecvUserInfo have empty
 * bodies.
 */
using DG.Tweening;
using UnityEngine;

public class MeizuSDK : SDKBase, ISDKLogin, ISDKPay, ISDKGetUserInfo, ISDKGetSnsUserInfo
{
    
    /// <summary>
    /// These events are declared for the interfaces, but only PaySuccess and PayFaild are ever
    /// assigned in this class.
    /// </summary>
    public event SDKCenter.CallBack GetUserInfoFaild;
    public event SDKCenter.CallBack GetUserInfoSuccess;
    public event SDKCenter.CallBack LoginFaild;
    public event SDKCenter.CallBack LoginSuccess;
    public event SDKCenter.CallBack PayFaild;
    public event SDKCenter.CallBack PaySuccess;
    public event SDKCenter.CallBack GetSnsUserInfoSuccess;
    public event SDKCenter.CallBack GetSnsUserInfoFaild;

    /// <summary>
    /// 获取用户信息
    /// </summary>
    /// <param name="GetUserInfoSuccessCallback"></param>
    /// <param name="GetUserInfoFaildCallback"></param>
    public void GetUserInfo(SDKCenter.CallBack GetUserInfoSuccessCallback, SDKCenter.CallBack GetUserInfoFaildCallback)
    {

    }

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="LoginSuccessCallback"></param>
    /// <param name="LoginfaildCallback"></param>
    public void Login(SDKCenter.CallBack LoginSuccessCallback, SDKCenter.CallBack LoginfaildCallback)
    {
        Debug.LogError("调用魅族登录！");
        // With a bridge, login is left to the Java MeizuLogin method. Both callbacks are ignored,
        // so the caller learns the outcome only through the sns-user path.
        if (ajo != null)
        {
            ajo.Call("MeizuLogin");
        }
        else if(SDKCenter.Instance.isDebug)
        {
            // Without a bridge but in debug mode, a user with a fixed id and name is serialised
            // and passed to SDKCenter.SDKSnsUserReslut. With Meizu active, that reaches
            // RecvSnsUserInfo and runs the same account sync as a real login. With neither a
            // bridge nor debug mode, nothing happens.
            MeizuSnsUserinfo userinfo = new MeizuSnsUserinfo();
            userinfo.meizuId = "123";
            userinfo.userName = "hah";
            SDKCenter.Instance.SDKSnsUserReslut(JsonUtility.ToJson(userinfo));
        }
    }

    /// <summary>
    /// 魅族登录返回
    /// </summary>
    /// <param name="mark"></param>
    public void LoginReslut(string mark)
    {
        // Only logs; the mark argument is not read.
        Debug.LogError("mark");
    }

    /// <summary>
    /// JsonUtility parses this in RecvSnsUserInfo and serialises it in debug Login, so the field
    /// names are the JSON keys.
    /// </summary>
    public class MeizuSnsUserinfo
    {
        public string meizuId;
        public string userName;
    }

    /// <summary>
    /// 调起支付
    /// </summary>
    /// <param name="json"></param>
    /// <param name="PaySuccess"></param>
    /// <param name="PayFaild"></param>
    public void Pay(string json, SDKCenter.CallBack PaySuccess, SDKCenter.CallBack PayFaild)
    {
        // The callbacks are stored as the events, replacing earlier subscribers, because the
        // result arrives later through PayReslut. Without a bridge they are kept but never invoked
        // here.
        this.PaySuccess = PaySuccess;
        this.PayFaild = PayFaild;
        if (ajo != null)
        {
            ajo.Call("MeiZuPay", json);
        }
        else
        {
            Debug.LogError("ajo==null");
        }
        
    }
    /// <summary>
    /// 支付回调函数
    /// </summary>
    /// <param name="mark"></param>
    public void PayReslut(string mark)
    {
        // Any mark other than "0" counts as success, e.g. "1" or an empty string. Invoking an
        // event that no Pay has set throws, and SDKCenter.SDKPayResult swallows that.
        if (mark!="0")
        {
            PaySuccess.Invoke();
        }
        else
        {
            PayFaild.Invoke();
        }
    }
    //调用C#方法结构
    [System.Serializable]
    public class MeizuPayInfo
    {
        public string orderId;
        public string sign;
        public string signType;
        public int buyCount;
        public string cpUserInfo;
        public string amount;
        public string productId;
        public string productSubject;
        public string productBody;
        public string productUnit;
        public string appid;
        public string uid;
        public string perPrice;
        public long createTime;
        public int payType;
    }

    public class MeizuPayStartReslut
    {
    }

    public void RecvSnsUserInfo(string jsonString)
    {
        try
        {
            // A parse error jumps to the catch below, so no handlers are subscribed and no sync
            // starts.
            Userinfo = JsonUtility.FromJson<MeizuSnsUserinfo>(jsonString);
            // Handlers are added before the sync request, and each handler removes both on the
            // first reply.
            SpineSDKUserMgr.main.RequestSuccess += SynUserSuccess;
            SpineSDKUserMgr.main.RequestFailed += SynUserFaild;
            Debug.LogError("读魅族用户成功！ 开始绑定账号");
            // Syncs using the Meizu sns type, meizuId as the account key and userName; the
            // remaining arguments are an empty string and two nulls.
            SpineSDKUserMgr.main.SynUserInGameData((int)SnsBase.SnsType.MEIZU, Userinfo.meizuId, Userinfo.userName, string.Empty, null, null);
        }
        catch
        {
            Debug.LogError("读用户失败");
        }
    }

    public void SynUserSuccess(object sender, System.EventArgs e)
    {
        Debug.LogError("刷新用户");
        // Switches to the game scene only from other scenes, so a sync while already in Game does
        // not reload it.
        if (Application.loadedLevelName != "Game")
        {
            StartPage.main.GotoGameScene();
        }
        SpineSDKUserMgr.main.RequestSuccess -= this.SynUserSuccess;
        SpineSDKUserMgr.main.RequestFailed -= this.SynUserFaild;
    }

    public void SynUserFaild(object sender, System.EventArgs e)
    {
        Debug.LogError("刷新用户失败");
        SpineSDKUserMgr.main.RequestSuccess -= this.SynUserSuccess;
        SpineSDKUserMgr.main.RequestFailed -= this.SynUserFaild;
    }

    /// <summary>
    /// Static, so the last parsed Meizu user can be read from anywhere after RecvSnsUserInfo.
    /// </summary>
    public static MeizuSnsUserinfo Userinfo;

    public void RecvUserInfo(string jsonString)
    {
    }

    /// <summary>
    /// 获取Sns账号信息（魅族没有游戏账号概念，只能拿第三方账号）
    /// </summary>
    /// <param name="GetUserInfoSuccessCallback"></param>
    /// <param name="GetUserInfoFaildCallback"></param>
    public void GetSnsUserInfo(SDKCenter.CallBack GetUserInfoSuccessCallback, SDKCenter.CallBack GetUserInfoFaildCallback)
    {
    }
}
