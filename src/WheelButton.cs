/*
 * Opens the wheel panel from a button, first waiting on the SDK login with a waiting page shown
 * when the user is not logged in yet. On login success the waiting page is closed and the panel
 * opened; on failure a network-off page is shown. The button's looping animation plays only while
 * a user exists, may spin and is logged in, and it is rechecked on enable and after each
 * successful wheel play.
 */
using UnityEngine;
using UnityEngine.UI;
using PopFish;

public class WheelButton : MonoBehaviour
{
	Animation ani;

	public void OnClick()
	{
		if (SpineSDKUserMgr.main.isLoggedin)
		{
			ShowWheelPanel();
		}
		else if(SpineSDKUserMgr.main.isLogging)
		{
			UIAssistant.main.ShowPageAfterAni("NetWaiting");
			SpineSDKUserMgr.main.RequestSuccess += OnUserLoginSuccess;
			SpineSDKUserMgr.main.RequestFailed += OnUserLoginFailed;
		}
		else
		{
			UIAssistant.main.ShowPageAfterAni("NetWaiting");
			SpineSDKUserMgr.main.RequestSuccess += OnUserLoginSuccess;
			SpineSDKUserMgr.main.RequestFailed += OnUserLoginFailed;
			// Unlike the logging-in branch, this one also starts the sync that later raises one of
			// the two events.
			SpineSDKUserMgr.main.SynUserData();
		}
	}

	public void ResetState()
	{
		bool isOn = false;

		if (PopUserManager.main.popUser != null && PopUserManager.main.popUser.CanWheel() && SpineSDKUserMgr.main.isLoggedin)
		{
			isOn = true;
		}

		if (isOn)
		{
			ani.Play("WheelButton");
		}
		else
		{
			// Rewinding to time 0 and sampling before Stop leaves the button on its first frame
			// rather than wherever the loop was.
			ani["WheelButton"].time = 0;
			ani.Sample();
			ani.Stop();
		}
	}

	void OnUserLoginSuccess(object sender, System.EventArgs e)
	{
		// Both handlers are removed together, whichever one fires, so a single login reply is
		// handled once.
		SpineSDKUserMgr.main.RequestSuccess -= OnUserLoginSuccess;
		SpineSDKUserMgr.main.RequestFailed -= OnUserLoginFailed;

		UIAssistant.main.ShowPreviousPageAfterAni();

		ShowWheelPanel();
	}

	void OnUserLoginFailed(object sender, System.EventArgs e)
	{
		SpineSDKUserMgr.main.RequestSuccess -= OnUserLoginSuccess;
		SpineSDKUserMgr.main.RequestFailed -= OnUserLoginFailed;

		UIAssistant.main.ShowPreviousPageAfterAni();
        UIAssistant.main.ShowPageAfterAni("NetOff");
	}

	void ShowWheelPanel()
	{
		UIAssistant.main.ShowPage("WheelPanel");
	}

	void Awake()
	{
		ani = GetComponent<Animation>();
	}

	void OnEnable()
	{
		ResetState();

		WheelPanel.onWheelPlaySuccess += OnWheelPlaySuccess;
	}

	void OnDisable()
	{
		// The event is static, so the handler is removed here to stop a disabled button from being
		// reset.
		WheelPanel.onWheelPlaySuccess -= OnWheelPlaySuccess;
	}

	void OnWheelPlaySuccess()
	{
		ResetState();
	}
}
