/*
 * Adapts the vivo Android bridge for login, pay and sns-user sync. Login and Pay only forward to
 * Java methods and neither stores its callbacks. LoginReslut only logs, and PayReslut does
 * nothing. RecvSnsUserInfo parses the JSON, subscribes to SpineSDKUserMgr's results and syncs the
 * account by openID. Its success handler enters the game scene, and both handlers remove the
 * subscriptions.
 */
using UnityEngine;

public class VivoSDK : SDKBase, ISDKLogin, ISDKPay, ISDKGetSnsUserInfo
{
    /// <summary>
    /// Declared for the interfaces; nothing in this class assigns or invokes them.
    /// </summary>
    public event SDKCenter.CallBack GetSnsUserInfoFaild;
    public event SDKCenter.CallBack GetSnsUserInfoSuccess;
    public event SDKCenter.CallBack LoginFaild;
    public event SDKCenter.CallBack LoginSuccess;
    public event SDKCenter.CallBack PayFaild;
    public event SDKCenter.CallBack PaySuccess;

    public class VivoUserInfo
    {
        public string authToken;
        public string userName;
        public string openID;
    }

    /// <summary>
    /// 获取Sns账户信息，表示App内账户
    /// </summary>
    /// <param name="GetUserInfoSuccessCallback"></param>
    /// <param name="GetUserInfoFaildCallback"></param>
    public void GetSnsUserInfo(SDKCenter.CallBack GetUserInfoSuccessCallback, SDKCenter.CallBack GetUserInfoFaildCallback)
    {

    }

    public void Login(SDKCenter.CallBack LoginSuccessCallback, SDKCenter.CallBack LoginfaildCallback)
    {
        Debug.LogError("调用 vivo登录");
        if (ajo != null)
        {
            ajo.Call("VivoLogin");
        }
    }

    public void LoginReslut(string mark)
    {
        // Any mark but "0" is logged as success, and "0" produces no output.
        if (mark != "0")
        {
            Debug.LogError("Vivo  登录成功！");
        }
    }

    public void Pay(string json, SDKCenter.CallBack PaySuccess, SDKCenter.CallBack PayFaild)
    {
        if (ajo != null)
        {
            ajo.Call("VivoPay", json);
        }
        else
        {
            Debug.LogError("支付失败");
        }
    }

    /// <summary>
    /// Vivo永远返回 正确，不会出错
    /// </summary>
    /// <param name="mark"></param>
    public void PayReslut(string mark)
    {

    }

    public void RecvSnsUserInfo(string jsonString)
    {
        try
        {
            // A parse error ends in the empty catch with nothing subscribed and nothing logged.
            VivoUserInfo vivoinfo = JsonUtility.FromJson<VivoUserInfo>(jsonString);
            SpineSDKUserMgr.main.RequestSuccess += SysUserSuccess;
            SpineSDKUserMgr.main.RequestFailed += SysUserFaild;
            Debug.LogError("VIVO userinfo" + vivoinfo.authToken + " " + vivoinfo.openID + "  "
            + vivoinfo.userName);
            // openID is the account key for the sync; authToken is only logged.
            SpineSDKUserMgr.main.SynUserInGameData((int)SnsBase.SnsType.VIVO, vivoinfo.openID, vivoinfo.userName, string.Empty, null, null);
        }
        catch
        {
        }
    }

    private void SysUserSuccess(object sender, System.EventArgs e)
    {
        SpineSDKUserMgr.main.RequestSuccess -= this.SysUserSuccess;
        SpineSDKUserMgr.main.RequestFailed -= this.SysUserFaild;
        Debug.LogError("Vivo绑定用户成功 进入游戏！");
        StartPage.main.GotoGameScene();
    }

    private void SysUserFaild(object sender, System.EventArgs e)
    {
        SpineSDKUserMgr.main.RequestSuccess -= this.SysUserSuccess;
        SpineSDKUserMgr.main.RequestFailed -= this.SysUserFaild;
        Debug.LogError("Vivo绑定用户失败请检查网络！");
    }
}
