/*
 * Runs the game's account sign-in chain against the Spine SDK and the game server over MySocket.
 * SynUserData first uploads local data for a real server user, then makes sure the SDK is logged
 * in to get huId. Next it reads the logged-in SNS profile, friends and inviters, and finally picks
 * one server request: update, create, or convert a temporary user, with or without SNS data. Each
 * request adds a success and a failure handler to MySocket.main, and each handler removes both
 * before moving on. Every path that sends a request or reaches the end ends in OnLoginSuccess or
 * OnLoginFailed, which set the two flags and raise RequestSuccess or RequestFailed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///该脚本是Spine SDK中玩家数据管理，主要负责玩家数据的注册、登录和游戏数据的获取
/// </summary>
public class SpineSDKUserMgr : MonoBehaviour
{
    /// <summary>
    /// 设置静态的spineSDK用户管理类
    /// </summary>
	public static SpineSDKUserMgr main;
    /// <summary>
    /// 是否处于Spine登录状态
    /// </summary>
	public bool isLoggedin;
    /// <summary>
    /// 是否处于正在登录状态
    /// </summary>
	public bool isLogging;
   /// <summary>
   ///登录时的ID
   /// </summary>
	public static string huId = string.Empty;
    /// <summary>
    /// 登录失败事件
    /// </summary>
	public event EventHandler RequestFailed;
    /// <summary>
    /// 登录成功事件
    /// </summary>
	public event EventHandler RequestSuccess;
	/// <summary>
	/// Only Awake assigns main, so the static stays null until an instance has awoken, and a later
	/// instance replaces it.
	/// </summary>
	private void Awake()
	{
        // Spine SDK的用户管理器
		main = this;
	}
   /// <summary>
   /// 上传玩家数据
   /// </summary>
	public void SynUserData()
	{
		// isLogging stays true until OnLoginSuccess or OnLoginFailed clears it at the end of the
		// chain.
		isLogging = true;
        Debug.LogError("SynUserData ing  进行中。。。。 调用 UploadUserDataInGame");
		UploadUserDataInGame();
	}
    /// <summary>
    /// 上传玩家数据
    /// </summary>
	private void UploadUserDataInGame()
	{
        //如果popsman的用户管理器不为null且PopUser在PopUserManager中不是默认ID，则成功获取PopUser
        if (PopUserManager.main.popUser != null && PopUserManager.main.popUser.userId != PopUserManager.TEMP_USER_ID)
		{
            Debug.LogError("PopUserid 有效");
            // 获取Request对象
            RequestSyncData requestSyncData = PopUserManager.main.GenerateSyncSendData();
			if (requestSyncData != null)
			{
                //通过socket发送这个Request
				MySocket.main.Send(requestSyncData);
                //socket成功以后的事件为OnUploadUserDataSuccess
				MySocket.main.SocketSuccess += OnUploadUserDataSuccess;
                //socket失败以后的事件为OnUploadUserDataFail
				MySocket.main.SocketFailed += OnUploadUserDataFail;
			}
			else
			{
				// With nothing to sync, the chain continues as if the upload had finished.
				LoginSpine();
			}
		}
		else
		{
            Debug.LogError("PopUserid 无效  调用 +LoginSpine");
			// There is no server user yet, or only the temporary id, so there is nothing to
			// upload.
			LoginSpine();
		}
	}
    /// <summary>
    /// 上传用户信息成功的事件
    /// </summary>
	private void OnUploadUserDataSuccess(object sender, EventArgs e)
	{
        Debug.Log("OnUploadUserDataSuccess");
		// The server reply arrives as the event args. Args of any other type skip the profile
		// update, but the chain still goes on to Spine login.
		PopUser popUser = e as PopUser;
		if (popUser != null)
		{
            //如果没有绑定sns账户
            if (string.IsNullOrEmpty(popUser.snsAccount))
			{
				// Without an SNS account, the server's unique code is stored only when the local
				// profile has none yet, so an existing local code is kept.
				if (string.IsNullOrEmpty(ProfileAssistant.main.local_profile.unique_Code))
				{
					ProfileAssistant.main.local_profile.unique_Code = popUser.uniqueCode;
					ProfileAssistant.main.SaveUserInventory();
				}
			}
			else
			{
				ProfileAssistant.main.local_profile.snsId = popUser.snsAccount;
				ProfileAssistant.main.local_profile.snsType = popUser.snsType;
				// With an SNS account linked, a local unique code equal to the server's is
				// cleared, and different or empty codes stay. E.g. local 'A' and server 'A' gives
				// an empty local code; local 'A' and server 'B' keeps 'A'.
				if (!string.IsNullOrEmpty(popUser.uniqueCode) && !string.IsNullOrEmpty(ProfileAssistant.main.local_profile.unique_Code) && popUser.uniqueCode == ProfileAssistant.main.local_profile.unique_Code)
				{
					ProfileAssistant.main.local_profile.unique_Code = string.Empty;
				}
				ProfileAssistant.main.SaveUserInventory();
			}
		}
		// Both handlers are removed before continuing, so a later socket reply to another request
		// does not re-enter this upload step.
		MySocket.main.SocketSuccess -= OnUploadUserDataSuccess;
		MySocket.main.SocketFailed -= OnUploadUserDataFail;
		LoginSpine();
	}
    /// <summary>
    /// 上传用户信息失败的事件
    /// </summary>
	private void OnUploadUserDataFail(object sender, EventArgs e)
	{
        Debug.Log("OnUploadUserDataFail");
		MySocket.main.SocketSuccess -= OnUploadUserDataSuccess;
		MySocket.main.SocketFailed -= OnUploadUserDataFail;
		// A failed upload does not stop sign-in; the chain goes on to Spine login.
		LoginSpine();
	}
    /// <summary>
    /// 登录Spine
    /// </summary>
	private void LoginSpine()
	{
        //如果Sdk登录了
		if (SpineSDK.main.SDKGetIsLogIn())
		{
            Debug.LogError("在LoginSpine中调用 CheckSnsStatus");
            //通过sdk获取玩家huid
			huId = SpineSDK.main.SDKGetAccountId();
            Debug.LogError("检查huld"+huId);
			// huId is read before the SNS check because the update and create requests below check
			// it and end in OnLoginFailed when it is empty.
			CheckSnsStatus();
		}
		else
		{
            //如果retrun值为False
			if (!SpineSDK.main.SDKGetIsLogging())
			{
                //登录spineSDK
				SpineSDK.main.Login();
			}
            //注册事件
			SpineSDK.onSpineLoginSuccess += new Action(SDKLoginSuccess);
			// The handlers are added whether this call started the login or one was already
			// running, so either way the SDK result resumes the chain.
			SpineSDK.onSpineLoginFail += new Action(SDKLoginFailed);
		}
	}
    /// <summary>
    /// Removes both SDK handlers first; a new Action for the same method on this instance equals
    /// the one added, so -= finds it.
    /// </summary>
    private void SDKLoginSuccess()
	{
        //解除
		SpineSDK.onSpineLoginSuccess -= new Action(SDKLoginSuccess);
		SpineSDK.onSpineLoginFail -= new Action(SDKLoginFailed);
		huId = SpineSDK.main.SDKGetAccountId();
		Debug.Log("SDKLoginSuccess! huId" + huId);
		CheckSnsStatus();
	}
	private void SDKLoginFailed()
	{
		Debug.Log("SDKLoginFailed!");
		SpineSDK.onSpineLoginSuccess -= new Action(SDKLoginSuccess);
		SpineSDK.onSpineLoginFail -= new Action(SDKLoginFailed);
		// A failed SDK login still continues to the SNS check with huId as it was. An empty huId
		// makes the update and create requests end in OnLoginFailed, while a real server user with
		// no SNS data still succeeds without any request.
		CheckSnsStatus();
	}
    /// <summary>
    /// 检查社交网络的状态
    /// </summary>
	private void CheckSnsStatus()
	{
        // 定义一个名为snsType，类型为SnsBase.SnsType ，赋值为none
        SnsBase.SnsType snsType = SnsBase.SnsType.NONE;
        //获取popsetmanager中loginSns
		snsType = PopSettingAssistant.main.loginSnsType;
        //为none且PopUserManager.main.popUser存在时，使用popUser的snsType
        if (snsType == SnsBase.SnsType.NONE && PopUserManager.main.popUser != null)
		{
			snsType = (SnsBase.SnsType)PopUserManager.main.popUser.snsType;
		}
        //加载Sns
		SnsBase loginSnsSDK = SnsBaseFactory.LoadSnsSDK(snsType);
		// The three SDK calls nest as callbacks, so the server step runs only after user data,
		// friends and inviters have all returned, in that order.
		if (loginSnsSDK.IsLogin())
		{
            // Friend ids are collected in the GetFriends callback; both lists go to the server
            // even when empty.
            List<string> friends = new List<string>();
			List<string> inviters = new List<string>();
            //GetUserData :获取用户信息的接口
			loginSnsSDK.GetUserData(delegate(SnsUserData snsUser)
			{
                //获取用户信息成功，将用户信息赋值
				if (snsUser != null && !string.IsNullOrEmpty(snsUser.id))
				{
                    //获取好友的列表
					loginSnsSDK.GetFriends(delegate(List<SnsUserData> tempFriends)
					{
						if (tempFriends != null)
						{
							foreach (SnsUserData snsUserData in tempFriends)
							{
								friends.Add(snsUserData.id);
							}
						}
						loginSnsSDK.GetInivitedFriends(delegate(List<string> tempInviters)
						{
                            //将获取到的好友的返回值传递给Inviters
							if (tempInviters != null)
							{
								// The returned list replaces the empty default by reference.
								inviters = tempInviters;
							}
							// The SNS that is logged in is sent, the server user's type where
							// settings hold NONE.
							SynUserInGameData((int)snsType, snsUser.id, snsUser.name, snsUser.playerImageUrl, friends, inviters);
						});
					});
				}
				else
				{
					// A user-data reply with no id is treated the same as having no SNS login.
					SynUserInGameData(0, string.Empty, string.Empty, string.Empty, null, null);
				}
			});
		}
		else
		{
            //如果没有登录任何SNs，直接继续同步玩家数据
			SynUserInGameData(0, string.Empty, string.Empty, string.Empty, null, null);
		}
	}
    /// <summary>
    /// 将游戏内玩家数据与sns账户的数据进行绑定
    /// </summary>
	public void SynUserInGameData(int snsType = 0, string snsAccount = "", string snsName = "", string snsIcon = "", List<string> friends = null, List<string> invitors = null)
	{
        // Picks the server request from two facts: whether SNS data came in (type not 0 and a
        // non-empty account), and the stored server user (null, temporary id or real id). E.g. a
        // real user with the same type and account leads to update, and a real user with another
        // account leads to a new SNS user. A temporary user is converted with the temp data. With
        // no SNS data, a real user succeeds with no request.
        Debug.Log("调用+++++++++SynUserInGameData! ");
        //如果sns类型不为空且账户不为空了，获取SNS账户
        if (snsType != 0 && !string.IsNullOrEmpty(snsAccount))
		{
            //如果popuser不为空，说明获取user成功了
			if (PopUserManager.main.popUser != null)
			{
				if (PopUserManager.main.popUser.userId != PopUserManager.TEMP_USER_ID)
				{
                  //如果sns类型和账户与当前用户一致，就更新sns用户
					if (PopUserManager.main.popUser.snsType == snsType && PopUserManager.main.popUser.snsAccount == snsAccount)
					{
                      Debug.LogError("UpdateSnsUser调用！！");
						UpdateSnsUser(snsType, snsAccount, snsName, snsIcon, friends, invitors);
					}
					else
					{
                       Debug.LogError("CreateSnsNewUser 调用！！");
						CreateSnsNewUser(snsType, snsAccount, snsName, snsIcon, friends, invitors);
					}
				}
				else
				{
					Debug.LogError("调用 CreateSnsUserWithTempData");
					CreateSnsUserWithTempData(snsType, snsAccount, snsName, snsIcon, friends, invitors);
				}
			}
			else
			{
               Debug.LogError("popuser ==null");
				// With no stored user at all, SNS data leads to a new SNS user rather than a temp
				// conversion.
				CreateSnsNewUser(snsType, snsAccount, snsName, snsIcon, friends, invitors);
			}
		}
        //如果user不为空
		else if (PopUserManager.main.popUser != null)
		{
            //如果同一个user不是默认值，则执行OnLoginSuccess
			if (PopUserManager.main.popUser.userId != PopUserManager.TEMP_USER_ID)
			{
				Debug.LogError("++++++11111");
				OnLoginSuccess();
			}
			else
			{
				Debug.LogError("++++++22222");
				CreateUserInGameWithTempData();
			}
		}
		else
		{
			Debug.LogError("++++++33333");
			CreateNewUserInGame();
		}
	}
	public void UpdateSnsUser(int snsType, string snsAccount, string snsName, string snsIcon, List<string> friends, List<string> invitors)
	{
		Debug.Log("UpdateSnsUser! ");
		// Builds a RequestNewUser from huId with empty SNS fields and then fills them, so it sends
		// the same fields as CreateSnsNewUser; only the success handling differs.
		if (huId != string.Empty)
		{
            //创建一个RequestNewUser对象
			RequestNewUser requestNewUser = new RequestNewUser(huId, 0, string.Empty, string.Empty, string.Empty, null, null);
            //赋值
			requestNewUser.snsType = snsType;
			requestNewUser.snsAccount = snsAccount;
			requestNewUser.snsName = snsName;
			requestNewUser.snsIcon = snsIcon;
			requestNewUser.friends = friends;
			requestNewUser.inviters = invitors;
            //通过socket发送请求
			MySocket.main.Send(requestNewUser);
            //成功获取请求
			MySocket.main.SocketSuccess += new EventHandler(OnUpdateSnsUserSuccess);
            //失败获取请求
			MySocket.main.SocketFailed += new EventHandler(OnUpdateSnsUserrFailed);
		}
		else
		{
			// An empty huId sends nothing and ends the chain as failed.
			OnLoginFailed();
		}
	}
	private void OnUpdateSnsUserSuccess(object sender, EventArgs e)
	{
		Debug.Log("OnUpdateSnsUserSuccess");
		MySocket.main.SocketSuccess -= new EventHandler(OnUpdateSnsUserSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnUpdateSnsUserrFailed);
		// Success leaves the local profile as it is; this path is only taken when the stored user
		// already has the same SNS type and account.
		OnLoginSuccess();
	}
	private void OnUpdateSnsUserrFailed(object sender, EventArgs e)
	{
		Debug.Log("OnUpdateSnsUserrFailed");
		MySocket.main.SocketSuccess -= new EventHandler(OnUpdateSnsUserSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnUpdateSnsUserrFailed);
		OnLoginFailed();
	}
	/// <summary>
	/// Links an SNS account to the current server user id. It reads popUser.userId directly, so a
	/// stored user must exist before calling.
	/// </summary>
	public void BindSnsUser(int snsType, string snsAccount, string snsName, string snsIcon, List<string> friends, List<string> invitors)
	{
		Debug.Log("CreateSnsNewUser! ");
		int userId = PopUserManager.main.popUser.userId;
		RequestBindUser requestUser = new RequestBindUser(userId, snsType, snsName, snsIcon, snsAccount, friends, invitors);
		MySocket.main.Send(requestUser);
		MySocket.main.SocketSuccess += new EventHandler(OnBindSnsUserSuccess);
		MySocket.main.SocketFailed += new EventHandler(OnBindSnsUserFailed);
	}
	private void OnBindSnsUserSuccess(object sender, EventArgs e)
	{
		Debug.Log("OnBindSnsUserSuccess! ");
		MySocket.main.SocketSuccess -= new EventHandler(OnBindSnsUserSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnBindSnsUserFailed);
		// The reply carries the local unique code and the bound user, which are copied into the
		// saved profile.
		PopUserWithSettingsUnicode popUserWithSettingsUnicode = e as PopUserWithSettingsUnicode;
		if (popUserWithSettingsUnicode != null)
		{
			ProfileAssistant.main.local_profile.unique_Code = popUserWithSettingsUnicode.localUniqueCode;
			ProfileAssistant.main.local_profile.snsId = popUserWithSettingsUnicode.popUserWithSettings.popUser.snsAccount;
			ProfileAssistant.main.local_profile.snsType = popUserWithSettingsUnicode.popUserWithSettings.popUser.snsType;
			ProfileAssistant.main.SaveUserInventory();
		}
		OnLoginSuccess();
	}
	private void OnBindSnsUserFailed(object sender, EventArgs e)
	{
		Debug.Log("OnBindSnsUserFailed! ");
		MySocket.main.SocketSuccess -= new EventHandler(OnBindSnsUserSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnBindSnsUserFailed);
		OnLoginFailed();
	}
	public void CreateSnsNewUser(int snsType, string snsAccount, string snsName, string snsIcon, List<string> friends, List<string> invitors)
	{
		Debug.Log("CreateSnsNewUser! ");
		if (huId != string.Empty)
		{
			RequestNewUser requestNewUser = new RequestNewUser(huId, 0, string.Empty, string.Empty, string.Empty, null, null);
			requestNewUser.snsType = snsType;
			requestNewUser.snsAccount = snsAccount;
			requestNewUser.snsName = snsName;
			requestNewUser.snsIcon = snsIcon;
			requestNewUser.friends = friends;
			requestNewUser.inviters = invitors;
			MySocket.main.Send(requestNewUser);
			MySocket.main.SocketSuccess += new EventHandler(OnCreateSnsNewUserSuccess);
			MySocket.main.SocketFailed += new EventHandler(OnCreateSnsNewUserFailed);
		}
		else
		{
			OnLoginFailed();
		}
	}
	private void OnCreateSnsNewUserSuccess(object sender, EventArgs e)
	{
		Debug.Log("OnCreateSnsNewUserSuccess");
		MySocket.main.SocketSuccess -= new EventHandler(OnCreateSnsNewUserSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnCreateSnsNewUserFailed);
		// The reply user's SNS id and type are saved locally. Signup and login analytics then use
		// PopUserManager's current user id and the profile's current level.
		PopUser popUser = e as PopUser;
		if (popUser != null)
		{
			ProfileAssistant.main.local_profile.snsId = popUser.snsAccount;
			ProfileAssistant.main.local_profile.snsType = popUser.snsType;
			ProfileAssistant.main.SaveUserInventory();
			SpineSDK.main.SDKAnalyticsCharacterSignup(PopUserManager.main.popUser.userId.ToString(), PopUserManager.main.popUser.userId.ToString(), SpineSDK.GameServerName);
			SpineSDK.main.SDKAnalyticsCharacterLogin(PopUserManager.main.popUser.userId.ToString(), ProfileAssistant.main.local_profile.current_level.ToString(), "0", SpineSDK.GameServerName);
		}
		OnLoginSuccess();
	}
	private void OnCreateSnsNewUserFailed(object sender, EventArgs e)
	{
		Debug.Log("OnCreateSnsNewUserSuccess");
		MySocket.main.SocketSuccess -= new EventHandler(OnCreateSnsNewUserSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnCreateSnsNewUserFailed);
		OnLoginFailed();
	}
	private void CreateSnsUserWithTempData(int snsType, string snsAccount, string snsName, string snsIcon, List<string> friends, List<string> inviters)
	{
		Debug.Log("调用 CreateSnsUserWithTempData! ++++++++++++");
        Debug.LogError("获取huid");
		// Unlike the other creation paths, this one fetches huId from the SDK again instead of
		// using the stored value.
		huId = SpineSDK.main.SDKGetAccountId();
        Debug.LogError("获取检查huid++++++" + huId);
		if (huId != string.Empty)
		{   
            //如果huld有效
            Debug.LogError("huld有效++++++++"+ huId);
			// The stored temporary user gets huId before the request is generated. The request's
			// SNS fields are then overwritten with the logged-in profile and the friend and
			// inviter lists.
			PopUserManager.main.popUser.huId = huId;
			RequestTempUser requestTempUser = PopUserManager.main.GenerateTempUserSendData();
			requestTempUser.snsType = snsType;
			requestTempUser.snsAccount = snsAccount;
			requestTempUser.snsName = snsName;
			requestTempUser.snsIcon = snsIcon;
			requestTempUser.friends = friends;
			requestTempUser.inviters = inviters;
			if (requestTempUser != null)
			{
                Debug.LogError("socket++++++++进行发送");
				MySocket.main.Send(requestTempUser);
				MySocket.main.SocketSuccess += new EventHandler(OnCreateSnsUserWithTempDataSuccess);
				MySocket.main.SocketFailed += new EventHandler(OnCreateSnsUserWithTempDataFailed);
			}else{
                Debug.LogError("request为空！");
            }
		}
		else
		{   
            Debug.LogError("huId为空！！！！！！！！！！");
			OnLoginFailed();
		}
	}
	private void OnCreateSnsUserWithTempDataSuccess(object sender, EventArgs e)
	{
		Debug.Log("OnCreateSnsUserWithTempDataSuccess");
		MySocket.main.SocketSuccess -= new EventHandler(OnCreateSnsUserWithTempDataSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnCreateSnsUserWithTempDataFailed);
		// Handles the reply as a bind does: the local unique code and SNS identity are saved, then
		// signup and login analytics are sent.
		PopUserWithSettingsUnicode popUserWithSettingsUnicode = e as PopUserWithSettingsUnicode;
		if (popUserWithSettingsUnicode != null)
		{
			ProfileAssistant.main.local_profile.unique_Code = popUserWithSettingsUnicode.localUniqueCode;
			ProfileAssistant.main.local_profile.snsId = popUserWithSettingsUnicode.popUserWithSettings.popUser.snsAccount;
			ProfileAssistant.main.local_profile.snsType = popUserWithSettingsUnicode.popUserWithSettings.popUser.snsType;
			ProfileAssistant.main.SaveUserInventory();
			SpineSDK.main.SDKAnalyticsCharacterSignup(PopUserManager.main.popUser.userId.ToString(), PopUserManager.main.popUser.userId.ToString(), SpineSDK.GameServerName);
			SpineSDK.main.SDKAnalyticsCharacterLogin(PopUserManager.main.popUser.userId.ToString(), ProfileAssistant.main.local_profile.current_level.ToString(), "0", SpineSDK.GameServerName);
		}
		OnLoginSuccess();
	}
	private void OnCreateSnsUserWithTempDataFailed(object sender, EventArgs e)
	{
		Debug.Log("OnCreateSnsUserWithTempDataFailed");
		MySocket.main.SocketSuccess -= new EventHandler(OnCreateSnsUserWithTempDataSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnCreateSnsUserWithTempDataFailed);
		OnLoginFailed();
	}
	public void CreateNewUserInGame()
	{
		Debug.LogError("CreateNewUserInGame!为游戏创建一个的新的用户 ");
		// Requests a fresh server user that carries only huId; this is reached when there is no
		// stored user and no SNS data.
		if (huId != string.Empty)
		{
            Debug.LogError("huld  有效  使用Socket  发送请求一个用户");
			RequestNewUser requestNewUser = new RequestNewUser(huId, 0, string.Empty, string.Empty, string.Empty, null, null);
			MySocket.main.Send(requestNewUser);
			MySocket.main.SocketSuccess += new EventHandler(OnCreateNewUserInGameSuccess);
			MySocket.main.SocketFailed += new EventHandler(OnCreateNewUserInGameFailed);
		}
		else
		{
			OnLoginFailed();
		}
	}
	private void OnCreateNewUserInGameSuccess(object sender, EventArgs e)
	{
		Debug.LogError("OnCreateSnsNewUserSuccess  创建一个新的用户成功");
		MySocket.main.SocketSuccess -= new EventHandler(OnCreateNewUserInGameSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnCreateNewUserInGameFailed);
		// The unique code is taken from PopUserManager's current user, not from the event args.
		ProfileAssistant.main.local_profile.unique_Code = PopUserManager.main.popUser.uniqueCode;//获取用户的uniquecode
		ProfileAssistant.main.SaveUserInventory();//保存用户信息
		if (PopUserManager.main.popUser != null)
		{
			SpineSDK.main.SDKAnalyticsCharacterSignup(PopUserManager.main.popUser.userId.ToString(), PopUserManager.main.popUser.userId.ToString(), SpineSDK.GameServerName);
			SpineSDK.main.SDKAnalyticsCharacterLogin(PopUserManager.main.popUser.userId.ToString(), ProfileAssistant.main.local_profile.current_level.ToString(), "0", SpineSDK.GameServerName);
		}
		OnLoginSuccess();
	}
	private void OnCreateNewUserInGameFailed(object sender, EventArgs e)
	{
		Debug.Log("OnCreateSnsNewUserSuccess");
		MySocket.main.SocketSuccess -= new EventHandler(OnCreateNewUserInGameSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnCreateNewUserInGameFailed);
		OnLoginFailed();
	}
	/// <summary>
	/// Asks the server to move the account identified by uniqueCode to this huId. Here the handlers
	/// are added before Send, the reverse of the other requests.
	/// </summary>
	private void TransferUserInGame(string uniqueCode)
	{
		Debug.Log("TransferUserInGame! ");
		RequestAccountTransfer request = new RequestAccountTransfer(uniqueCode, huId);
		MySocket.main.SocketSuccess += new EventHandler(OnTransferUserInGameSuccess);
		MySocket.main.SocketFailed += new EventHandler(OnTransferUserInGameFail);
		MySocket.main.Send(request);
	}
	private void OnTransferUserInGameSuccess(object sender, EventArgs e)
	{
		Debug.Log("OnTransferUserInGameSuccess");
		MySocket.main.SocketSuccess -= new EventHandler(OnTransferUserInGameSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnTransferUserInGameFail);
		// Only the unique code from the reply is saved; the other profile fields stay as they
		// were.
		PopUser popUser = e as PopUser;
		if (popUser != null)
		{
			ProfileAssistant.main.local_profile.unique_Code = popUser.uniqueCode;
			ProfileAssistant.main.SaveUserInventory();
		}
		OnLoginSuccess();
	}
	private void OnTransferUserInGameFail(object sender, EventArgs e)
	{
		Debug.Log("OnCreateSnsNewUserSuccess");
		MySocket.main.SocketSuccess -= new EventHandler(OnTransferUserInGameSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnTransferUserInGameFail);
		OnLoginFailed();
	}
	private void CreateUserInGameWithTempData()
	{
		Debug.Log("CreateSnsUserWithTempData! ");
		if (huId != string.Empty)
		{
			// Converts the stored temporary user without SNS data. huId is set on it and the
			// request's SNS fields are blanked so no account is linked, while the generated friend
			// and inviter fields are left as they are.
			PopUserManager.main.popUser.huId = huId;
			RequestTempUser requestTempUser = PopUserManager.main.GenerateTempUserSendData();
			requestTempUser.snsAccount = string.Empty;
			requestTempUser.snsType = 0;
			requestTempUser.snsName = string.Empty;
			requestTempUser.snsIcon = string.Empty;
			if (requestTempUser != null)
			{
				MySocket.main.Send(requestTempUser);
				MySocket.main.SocketSuccess += new EventHandler(OnCreateUserInGameWithTempDataSuccess);
				MySocket.main.SocketFailed += new EventHandler(OnCreateUserInGameWithTempDataFailed);
			}
		}
		else
		{
			OnLoginFailed();
		}
	}
	private void OnCreateUserInGameWithTempDataSuccess(object sender, EventArgs e)
	{
		Debug.Log("OnCreateUserInGameWithTempDataSuccess");
		MySocket.main.SocketSuccess -= new EventHandler(OnCreateUserInGameWithTempDataSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnCreateUserInGameWithTempDataFailed);
		// As in CreateNewUserInGame's success, the code comes from PopUserManager's current user;
		// this path sends no analytics.
		ProfileAssistant.main.local_profile.unique_Code = PopUserManager.main.popUser.uniqueCode;
		ProfileAssistant.main.SaveUserInventory();
		OnLoginSuccess();
	}
	private void OnCreateUserInGameWithTempDataFailed(object sender, EventArgs e)
	{
		Debug.Log("OnCreateUserInGameWithTempDataFailed");
		MySocket.main.SocketSuccess -= new EventHandler(OnCreateUserInGameWithTempDataSuccess);
		MySocket.main.SocketFailed -= new EventHandler(OnCreateUserInGameWithTempDataFailed);
		OnLoginFailed();
	}
	private void OnLoginSuccess()
	{
		// The flags are set before the friend query and the listeners run, so RequestSuccess
		// handlers see the final state.
		isLogging = false;
		isLoggedin = true;
		SnsSDKMgr.main.QueryFriendsInGame();
        Debug.LogError("spineSDKUserMgr登录成功");
		if (RequestSuccess != null){
			RequestSuccess(this, EventArgs.Empty);
		}
	}
	private void OnLoginFailed()
	{
		isLogging = false;
		isLoggedin = false;
		// When no user existed, one is built from the current huId and saved to prefs, so
		// PopUserManager holds a user after this failure.
		if (PopUserManager.main.popUser == null)
		{
			PopUser popUser = new PopUser(huId);
			PopUserManager.main.popUser = popUser;
			PopUserManager.main.SavePopUserToPrefs(false);
		}
		if (RequestFailed != null)
		{
			RequestFailed(this, EventArgs.Empty);
		}
	}
}
