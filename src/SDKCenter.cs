/*
 * Scene-surviving hub between game code, the selected platform adapter and the platform side.
 * Awake stores itself in the static Instance, creates the adapter chosen by CurrentSDK through
 * SDKFactory and initialises it, so Instance and SDK exist only after Awake. Request methods cast
 * SDK to the interface they need and forward the caller's callbacks. Result methods take a mark or
 * JSON string and pass it to the adapter's matching receive method. When the adapter lacks an
 * interface, the cast throws; most methods then either run the failure callback, log, or do
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SDKCenter : MonoBehaviour
{
    #region 单例,基本属性，Unity方法

    public static SDKCenter Instance;

    public enum SDKType
    {
        YSDK,
        OppoSDK,
        VivoSDK,
        MeiZu,
    }



    /// <summary>
    /// Name of the Java class that SDKBase.Init loads, so it must be set before Awake runs.
    /// </summary>
    public string JavaCalssName = string.Empty;
    /// <summary>
    /// 目前使用哪种SDK
    /// </summary>
    public SDKType CurrentSDK = SDKType.YSDK;
    /// <summary>
    /// 开启调试模式
    /// </summary>
    public bool isDebug = false;
    /// <summary>
    /// 统一初始化唯一的代理
    /// </summary>
    public SDKBase SDK;


    ////////以下为本试登录 调用过程关键位置
    /// <summary>
    /// 是否登录过
    /// </summary>
    public bool isLogin = false;

    /// <summary>
    /// SDKLoginResult forwards marks only while this is true; this class never sets it.
    /// </summary>
    public bool CmdLogin = false;

    private bool AutoLogin;
    GameObject SplashTips;
    /// <summary>
    /// Instance is assigned before the adapter is created because SDKBase.Init reads
    /// SDKCenter.Instance.JavaCalssName.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
        SDK = SDKFactory.GetSDK(CurrentSDK);
        SDK.Init();
    }

    #endregion



    #region SDK对接接口
    /// <summary>
    /// 一般登陆
    /// </summary>
    /// <param name="IsMultLogin">是否适用多登陆方式兼容的接口</param>
    /// <param name="LoginType">有多登陆方式才有效果</param>
    /// <param name="c1">成功回调函数</param>
    /// <param name="c2">失败回调函数</param>
    public void SDKLogin(bool IsMultLogin,string LoginType, CallBack c1, CallBack c2)
    {
        Debug.LogError("登录操作");
        // Single-login adapters are reached through ISDKLogin, and multi-login ones through
        // ISDKMultLogin together with LoginType. If the cast fails or Login throws, c2 runs.
        if (IsMultLogin == false)
        {
            try {
                ((ISDKLogin)SDK).Login(c1, c2);
            }catch{ c2(); }
        }
        else
        {
            try
            {
                ((ISDKMultLogin)SDK).Login(LoginType, c1, c2);
            }catch{ c2(); }
        }
    }

    public void SDKLoginResult(string mark)
    {
        // Tries ISDKMultLogin first and falls back to ISDKLogin. An adapter implementing both
        // therefore gets the mark once, unless its multi-login handler throws.
        if (CmdLogin) {
                Debug.LogError("收到sdk回调");
                try {
                    ((ISDKMultLogin)SDK).LoginReslut(mark);
                    Debug.LogError("已传到具体SDK");
                } catch {
                    try{
                    Debug.LogError("尝试第二次转换");
                    ((ISDKLogin)SDK).LoginReslut (mark);
                    }catch{
                        Debug.LogError("SDK转换出错222");
                    }
                }
            }
     
      
    }

    /// <summary>
    /// 发起充值
    /// </summary>
    /// <param name="dataJson">订单数据</param>
    public void SDKPay(string dataJson, CallBack c1, CallBack c2)
    {
        Debug.LogError("充值操作");
        // Any error, including a missing ISDKPay, is swallowed, and no callback is called from
        // here.
        try
        {
            ((ISDKPay)SDK).Pay(dataJson, c1, c2);
        }
        catch{}
    }
    /// <summary>
    /// 充值回调接口
    /// </summary>
    /// <param name="mark"></param>
    public void SDKPayResult(string mark)
    {
        // An exception from PayReslut, such as one from invoking an unset event, is swallowed
        // here.
        try
        {
            ((ISDKPay)SDK).PayReslut(mark);
        }
        catch{}
    }

    /// <summary>
    /// 获取当前用户信息
    /// </summary>
    /// <param name="c1">获取成功回调函数</param>
    /// <param name="c2">获取失败回调函数</param>
    public void SDKGetUserInfo(CallBack c1, CallBack c2)
    {
        try
        {
            ((ISDKGetUserInfo)SDK).GetUserInfo(c1, c2);
        }
        catch {
            c2();
        }
    }

    /// <summary>
    /// 游戏内查询当前用户信息，
    /// </summary>
    /// <returns>各SDK用户自行转换</returns>
    public object GetUserInfo()
    {
        // Only Oppo returns data, its TokenSsoidUserInfo; YSDK and every other type give null, so
        // callers cast the result to the adapter's own type.
        switch (CurrentSDK) {
        case SDKType.YSDK:break;
        case SDKType.OppoSDK:return ((OppoSDK)SDK).TokenSsoidUserInfo;
        }
        return null;
    }

    public void SendPayInfoToServer()
    {
        // Only YSDK sends anything: the current popUser id and YSDK.UserInfo go to the server as a
        // RequestMidasInfo, and the other SDK types do nothing.
        switch (Instance.CurrentSDK) {
        case SDKType.YSDK:
                {
                    Debug.LogError("YSDK 发送用户信息到服务");
                    int userid = PopUserManager.main.popUser.userId;
                    YSDK.YSDKMidasInfo info = YSDK.UserInfo;
                    RequestMidasInfo request = new RequestMidasInfo(userid, info);
                    Debug.LogError("发出Payinfo消息+" + JsonUtility.ToJson(request));
                    MySocket.main.Send(request);
                    break;
                }
        
        }
    }
    public void SDKGetUserReslut(string UserJson)
    {
        try
        {
            Debug.LogError("开始接受完用户信息++++！！！");
            ((ISDKGetUserInfo)SDK).RecvUserInfo(UserJson);
            Debug.LogError("接受完用户信息");
        }
        catch {

        }
    }
    /// <summary>
    /// Runs action once after the given number of seconds; SplashShowTip uses it to hide the tip.
    /// </summary>
    private IEnumerator WaitForTime(float time, CallBack action)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    /// <summary>
    /// 退出后自动登录情况
    /// </summary>
    public void AutomaticLogon()
    {




    }

    /// <summary>
    /// Checks once a second until the loaded level is SceneName, then runs action if one was given.
    /// Each retry starts a new coroutine through Coroutiner instead of looping.
    /// </summary>
    private IEnumerator WaitForScene(string SceneName, CallBack action)
    {
        yield return new WaitForSeconds(1f);
        if (Application.loadedLevelName != SceneName)
        {
            Coroutiner.StartCoroutine(WaitForScene(SceneName, action));
        }
        else
        {
            if (action != null)
            {
                action();
            }
        }

    }

    /// <summary>
    /// 科技账号注销
    /// </summary>
    /// <param name="c1"></param>
    /// <param name="c2"></param>
    public void SDKLogout(CallBack c1, CallBack c2)
    {
        ((ISDKLogout)SDK).Logout(c1, c2);
    }
    /// <summary>
    /// 科技账号注销的回调函数
    /// </summary>
    /// <param name="mark"></param>
    public void SDKLogoutReslut(string mark)
    {
        ((ISDKLogout)SDK).LogoutReslut(mark);
    }
    #endregion


    public delegate void CallBack();

    public void Update()
    {
        


    }
    public void SplashShowTip(string TipText)
    {
        // The tip is found once, as the Tips child of the object named Canvas, and cached in
        // SplashTips.
        if (SplashTips == null) {
            SplashTips = GameObject.Find("Canvas").transform.FindChild("Tips").gameObject;
        }
      SplashTips.SetActive(true);
      SplashTips.GetComponent<Tips>().textComponent.text=TipText;

      // Each call starts its own 1.3-second timer. For example, calls at 0 s and 1 s hide the tip
      // at 1.3 s, when the first timer ends.
      StartCoroutine(WaitForTime(1.3f, delegate ()
      {
               SplashTips.SetActive(false);
           }));
    }

    /// <summary>
    /// Routes platform user JSON to the adapter's RecvSnsUserInfo. A missing interface, or any
    /// exception thrown inside, is logged and dropped.
    /// </summary>
    public void SDKSnsUserReslut(string JsonString)
    {
        try
        {
            Debug.LogError(JsonString);
            Debug.LogError("获取userinfo的基本信息");
            ((ISDKGetSnsUserInfo)SDK).RecvSnsUserInfo(JsonString);
        }
        catch {
            Debug.LogError("获取userinfo的基本信息失败！");
        }
    }
}
