/*
 * Shows one of two child panels by Facebook login state and drives login, logout and invite
 * through the SNS manager. Login puts up the NetWaiting page and asks SnsSDKMgr to bind. The
 * result comes back through SnsSDKMgr's static bind and unbind events, which OnEnable subscribes
 * to. On success the panel re-checks its state and refreshes player info, avatars, the current
 * house and item counters. On a login failure it closes NetWaiting if that page is still shown and
 * shows a localized tip.
 */
using UnityEngine;

public class FBPanel : MonoBehaviour {

	public GameObject notLoginPanel;
	public GameObject loggedInPanel;

	public void Login () {
		UIAssistant.main.ShowPageAfterAni("NetWaiting");
		SnsSDKMgr.main.BindSns(SnsBase.SnsType.FACEBOOK);
	}

	public void Logout () {
		SnsSDKMgr.main.UnBind(SnsBase.SnsType.FACEBOOK);
	}

	public void Invite () {
		SnsBase sns = SnsBaseFactory.LoadSnsSDK(SnsBase.SnsType.FACEBOOK);
		sns.Invite();
	}

	void OnEnable (){
		Refresh();
		// Handlers stay while the panel is hidden (the bind result comes under NetWaiting), so each
		// enable drops them before adding them once, and they go when the panel is destroyed.
		OnDestroy();
		SnsSDKMgr.onBindSnsSuccess += OnLoginSuccess;
		SnsSDKMgr.onBindSnsFail += OnLoginFail;
		SnsSDKMgr.onUnbindSnsSuccess += OnLogoutSuccess;
		SnsSDKMgr.onUnbindSnsFail += OnLogoutFail;
	}

	void OnDisable () {
	}

	void OnDestroy () {
		SnsSDKMgr.onBindSnsSuccess -= OnLoginSuccess;
		SnsSDKMgr.onBindSnsFail -= OnLoginFail;
		SnsSDKMgr.onUnbindSnsSuccess -= OnLogoutSuccess;
		SnsSDKMgr.onUnbindSnsFail -= OnLogoutFail;
	}

	void OnLoginSuccess () {
		// Steps back only while NetWaiting is still the current page, so a page that became
		// current in the meantime stays open.
		if (UIAssistant.main.GetCurrentPage() == "NetWaiting") {
			UIAssistant.main.ShowPreviousPageAfterAni();
		}
		Refresh();
		SnsPlayerInfo.InitAll();
		SnsUserImage.RefreshAll();
		HouseManager.main.LoadHouse(HouseManager.main.GetCurrentHouseName(), true);
		ItemCounter.RefreshAll();
	}

	void OnLoginFail () {
		if (UIAssistant.main.GetCurrentPage() == "NetWaiting") {
			UIAssistant.main.ShowPreviousPageAfterAni();
		}
		UIAssistant.main.ShowTips("Facebook_Connect_Error");
	}

	void OnLogoutSuccess () {
		Refresh();
		SnsPlayerInfo.InitAll();
		// Unlike login success, avatars are reset rather than refreshed once the account is
		// unbound.
		SnsUserImage.ResetAll();
		HouseManager.main.LoadHouse(HouseManager.main.GetCurrentHouseName(), true);
		ItemCounter.RefreshAll();
	}

	void OnLogoutFail () {
		UIAssistant.main.ShowTips("Facebook_Logout_Fail");
	}

	/// <summary>
	/// Login state is read from the Facebook SDK object on every call; a null panel reference is
	/// skipped, so either panel may be left unassigned.
	/// </summary>
	void Refresh () {
		SnsBase sns = SnsBaseFactory.LoadSnsSDK(SnsBase.SnsType.FACEBOOK);
		if (sns.IsLogin()) {
			if (notLoginPanel != null) {
				notLoginPanel.SetActive(false);
			}
			if (loggedInPanel != null) {
				loggedInPanel.SetActive(true);
			}
		} else {
			if (notLoginPanel != null) {
				notLoginPanel.SetActive(true);
			}
			if (loggedInPanel != null) {
				loggedInPanel.SetActive(false);
			}
		}
	}
}
