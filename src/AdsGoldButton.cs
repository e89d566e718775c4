/*
 * Shows an ad when the button is clicked, once the user is logged in, then reports the finished ad
 * to the server. When not logged in, it opens NetWaiting and waits for the login manager's success
 * or failure event, starting a new sync only when no login is already running. After the ad, a
 * coroutine sends RequestAdsLife; success opens LevelList and failure shows NetOff. Each handler
 * removes both handlers of its pair, so each outcome is handled once.
 */
using UnityEngine;
using PopFish;

public class AdsGoldButton : MonoBehaviour {
	
	public void OnClick()
	{
		if (SpineSDKUserMgr.main.isLoggedin) {
			ShowAd();
		} else if (SpineSDKUserMgr.main.isLogging) {
			UIAssistant.main.ShowPageAfterAni("NetWaiting");
			// A login is already running, so only the handlers are added and that pending result
			// drives this button.
			SpineSDKUserMgr.main.RequestSuccess += OnUserLoginSuccess;
			SpineSDKUserMgr.main.RequestFailed += OnUserLoginFailed;
		} else {
			UIAssistant.main.ShowPageAfterAni("NetWaiting");
			SpineSDKUserMgr.main.RequestSuccess += OnUserLoginSuccess;
			SpineSDKUserMgr.main.RequestFailed += OnUserLoginFailed;
			// Handlers are subscribed before SynUserData, so a result raised during the call is
			// still heard.
			SpineSDKUserMgr.main.SynUserData();
		}
	}
	
	//成功
	private void OnUserLoginSuccess(object sender, System.EventArgs e) {
		SpineSDKUserMgr.main.RequestSuccess -= OnUserLoginSuccess;
		SpineSDKUserMgr.main.RequestFailed -= OnUserLoginFailed;
		
		// Leaves the NetWaiting page before the ad is shown.
		UIAssistant.main.ShowPreviousPageAfterAni();

		ShowAd();

	}
	//失败
	private void OnUserLoginFailed(object sender, System.EventArgs e) {
		SpineSDKUserMgr.main.RequestSuccess -= OnUserLoginSuccess;
		SpineSDKUserMgr.main.RequestFailed -= OnUserLoginFailed;
		
		UIAssistant.main.ShowPreviousPageAfterAni();
		UIAssistant.main.ShowPageAfterAni("NetOff");
	}
	
	public void ShowAd()
	{
        if (PopUserManager.main.popUser == null) {
        	return;	
        }
         
        long now = PopUtils.GetCurrentTimeInMillis();
        // lastAdsTime is a time in milliseconds before which no ad is shown.
        if (now < PopUserManager.main.popUser.lastAdsTime) {
        	return;	
        }
        
        // Each failed check returns silently, so a click can end with no ad and no message.
        if (!AdsAssistant.isSupported) {
        	return;
        }
        if (!AdsAssistant.isInitialized) {
        	return;
        }
        if (AdsAssistant.isShowing) {
        	return;
        }
        
        AdsAssistant.ShowAd(null, ShowAdFinish);
	}

    public void ShowAdFinish()
    {

        UIAssistant.main.ShowPageAfterAni("NetWaiting");
        StartCoroutine(SendAdFinishRequestRoutine());

    }

    private System.Collections.IEnumerator SendAdFinishRequestRoutine()
    {
        // Waits one frame so the NetWaiting page opens before the request is built.
        yield return 0;

        // The profile is reloaded first, so userId is read after the reload.
        PopUserManager.main.LoadFromProfileData();

        int userId = PopUserManager.main.popUser.userId;
        System.TimeZone local = System.TimeZone.CurrentTimeZone;
        System.TimeSpan span = local.GetUtcOffset(System.DateTime.UtcNow);
        // Whole hours only: an offset of +5:30 sends 5, and -3:30 sends -3.
        int timeZone = span.Hours;
        
        // Subscribed before Send, so the reply cannot arrive before a handler is listening.
        MySocket.main.SocketSuccess += OnAdsLifeSuccess;
        MySocket.main.SocketFailed += OnAdsLifeFail;

        RequestAdsLife request = new RequestAdsLife(userId, timeZone);
        MySocket.main.Send(request);

    }

    private void OnAdsLifeSuccess(object sender, System.EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnAdsLifeSuccess;
        MySocket.main.SocketFailed -= OnAdsLifeFail;

        UIAssistant.main.ShowPageAfterAni("LevelList");

    }

    private void OnAdsLifeFail(object sender, System.EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnAdsLifeSuccess;
        MySocket.main.SocketFailed -= OnAdsLifeFail;

        // Leaves the NetWaiting page, then shows NetOff.
        UIAssistant.main.ShowPreviousPage();
        UIAssistant.main.ShowPageAfterAni("NetOff");
    }
}
