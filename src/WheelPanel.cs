/*
 * Runs one spin of the prize wheel panel. On enable it checks whether the user may spin, spins the
 * wheel up, and enables the play button once full speed is reached. Playing asks the server for
 * the result, then brakes the wheel onto the won part and offers to claim it or to watch an ad for
 * a doubled reward. The UI is changed only through SetState, and each network or wheel event
 * handler removes its own subscription when called. The won item and wheel id are kept in
 * tempWheelItem and tempWheelId for Claim and the ad reward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PopFish;
using System.Collections.Generic;
using System;

public class WheelPanel : MonoBehaviour
{

	enum WheelPanelState
	{
		Prepare,
		Play,
		Playing,
		PlayEnd,
		Disable
	}

	public static Action onWheelPlaySuccess = () => {};

	public Wheel wheel;
	public Animation lightAni;
	public WheelPart wheelWinPart;
	public Animator wheelWinPartAni;
	public Button playButton;
	public Text playbuttonText;

	public GameObject claimObj;
	public Transform disablePanel;

	bool isInit = false;

	WheelItem tempWheelItem = null;
	int tempWheelId = -1;

	public void PlayWheel()
	{
		// The button is made non-interactive before any request, so it cannot be pressed again
		// while the reply is pending.
		SetState(WheelPanelState.Playing);

		if (SpineSDKUserMgr.main.isLoggedin)
		{
			SendPlayRequest();
		}
		else if(SpineSDKUserMgr.main.isLogging)
		{
			SpineSDKUserMgr.main.RequestSuccess += OnUserLoginSuccess;
			SpineSDKUserMgr.main.RequestFailed += OnUserLoginFailed;
		}
		else
		{
			SpineSDKUserMgr.main.RequestSuccess += OnUserLoginSuccess;
			SpineSDKUserMgr.main.RequestFailed += OnUserLoginFailed;
			SpineSDKUserMgr.main.SynUserData();
		}


	}

	void OnUserLoginSuccess(object sender, System.EventArgs e)
	{
		SpineSDKUserMgr.main.RequestSuccess -= OnUserLoginSuccess;
		SpineSDKUserMgr.main.RequestFailed -= OnUserLoginFailed;

		SendPlayRequest();
	}

	void OnUserLoginFailed(object sender, System.EventArgs e)
	{
		SpineSDKUserMgr.main.RequestSuccess -= OnUserLoginSuccess;
		SpineSDKUserMgr.main.RequestFailed -= OnUserLoginFailed;

		// The play button comes back, so that the player can try again.
		SetState(WheelPanelState.Play);
		UIAssistant.main.ShowTips("NetOff_Desc");
	}

	void SendPlayRequest()
	{
		StartCoroutine(SendPlayRequestRoutine());
	}

	IEnumerator SendPlayRequestRoutine()
	{
		yield return 0;

		PopUserManager.main.LoadFromProfileData();

		int userId = PopUserManager.main.popUser.userId;

		System.TimeZone localZone = System.TimeZone.CurrentTimeZone;
		System.TimeSpan currentOffset = localZone.GetUtcOffset(System.DateTime.UtcNow);

		// Only whole hours of the local UTC offset are sent; a +5:30 zone sends 5, and -3:30 sends
		// -3.
		int timeZone = currentOffset.Hours;

        MySocket.main.SocketSuccess += OnPlayWheelSuccess;
        MySocket.main.SocketFailed += OnPlayWheelFail;

		RequestPlayWheel request = new RequestPlayWheel(userId,timeZone);

		MySocket.main.Send(request);
	}

	void OnPlayWheelSuccess(object sender, System.EventArgs e)
	{
		MySocket.main.SocketSuccess -= OnPlayWheelSuccess;
		MySocket.main.SocketFailed -= OnPlayWheelFail;

		int wheelId = -1;
		WheelItem w = null;

		// Only the first entry of itemChange is used: its key is parsed as an item type and
		// matched to the first wheel item of that type. If the reply is not a
		// PopUserWithDeltaItem, has no entries, or matches no wheel item, wheelId stays -1.
		PopUserWithDeltaItem item = e as PopUserWithDeltaItem;

		if (item != null )
		{
			foreach(KeyValuePair<string, int> iterator in item.itemChange)
			{
				// int.Parse throws on a key that is not a whole number.
				int itemId = int.Parse(iterator.Key);
				w = PopSettingAssistant.main.wheelItems.Find(delegate(WheelItem obj)
					{
						return obj.itemType == itemId;
					});

				if (w != null)
				{
					wheelId = w.wheelId;
				}
				break;
			}

		}

		// With no wheel id the wheel never brakes, so OnWheelStop and the PlayEnd state are not
		// reached for this play.
		if (wheelId != -1)
		{
			// The handler is added before SlowDownTo, because the end event fires later from the
			// wheel's FixedUpdate.
			Wheel.OnSlowDownToEnd += OnWheelStop;
			wheel.SlowDownTo(wheelId);

			if (w != null)
			{
				string itemString = PopUtils.ConvertItemTypeString((ItemType)w.itemType);
				wheelWinPart.InitWithItem(itemString,w.itemCount);
			}
		}

		// This is raised on every server reply, even one without a matching wheel item; the wheel
		// button uses it to refresh its animation.
		onWheelPlaySuccess();
		ItemCounter.RefreshAll();

		// These are kept for Claim and the ad request, and a reply with no match sets them to -1
		// and null.
		tempWheelId = wheelId;
		tempWheelItem = w;
	}

	void OnWheelStop()
	{
		Wheel.OnSlowDownToEnd -= OnWheelStop;

		SetState(WheelPanelState.PlayEnd);

	}

	void OnPlayWheelFail(object sender, System.EventArgs e)
	{
        MySocket.main.SocketSuccess -= OnPlayWheelSuccess;
        MySocket.main.SocketFailed -= OnPlayWheelFail;

		// Unlike a login failure, this does not return the panel to Play, so its state stays
		// Playing with the button disabled.
		UIAssistant.main.ShowPreviousPageAfterAni();
        UIAssistant.main.ShowPageAfterAni("NetOff");
    }

	void OnEnable()
	{
		// The wheel's slots are filled only on the first enable; the spin check runs on every
		// enable.
		if (!isInit)
		{
			wheel.Init();
			isInit = true;
		}

		StartCoroutine(CheckState());
	}

	IEnumerator CheckState()
	{
		yield return 0;

		if (PopUserManager.main.popUser.CanWheel())
		{
			SetState(WheelPanelState.Prepare);
			// The play button is enabled only when the wheel reports full speed through
			// OnWheelReachMaxSpeed, which then removes itself.
			Wheel.OnReachMaxSpeed += OnWheelReachMaxSpeed;
		}
		else
		{
			SetState(WheelPanelState.Disable);
		}
	}

	void OnWheelReachMaxSpeed()
	{
		Wheel.OnReachMaxSpeed -= OnWheelReachMaxSpeed;
		SetState(WheelPanelState.Play);
	}

	/// <summary>
	/// Every case sets the play button, the claim object and the disable panel; only Prepare,
	/// PlayEnd and Disable touch the lights, and only Prepare and Disable touch the wheel.
	/// </summary>
	void SetState(WheelPanelState state)
	{
		switch(state)
		{
		case WheelPanelState.Prepare:
			playButton.gameObject.SetActive(true);
			playButton.interactable = false;
			claimObj.SetActive(false);
			wheelWinPartAni.gameObject.SetActive(false);
			disablePanel.gameObject.SetActive(false);
			lightAni.Play("WheelLight");
			wheel.Accelerate();
			break;
		case WheelPanelState.Play:
			playButton.gameObject.SetActive(true);
			playButton.interactable = true;
			claimObj.SetActive(false);
			disablePanel.gameObject.SetActive(false);
			wheelWinPartAni.gameObject.SetActive(false);
			break;
		case WheelPanelState.Playing:
			playButton.gameObject.SetActive(true);
			playButton.interactable = false;
			claimObj.SetActive(false);
			wheelWinPartAni.gameObject.SetActive(false);
			disablePanel.gameObject.SetActive(false);
			break;
		case WheelPanelState.PlayEnd:
			playButton.gameObject.SetActive(false);
			claimObj.SetActive(true);
			playButton.interactable = false;
			wheelWinPartAni.gameObject.SetActive(true);
			disablePanel.gameObject.SetActive(false);
			lightAni.Play("WheelLightEnd");
			break;
		case WheelPanelState.Disable:
			playButton.gameObject.SetActive(true);
			claimObj.SetActive(false);
			playButton.interactable = false;
			claimObj.SetActive(false);
			lightAni.Stop();
			wheel.Stop();
			wheelWinPartAni.gameObject.SetActive(false);
			disablePanel.gameObject.SetActive(true);
			break;
		}
	}

	void OnDisable()
	{
		// Disabling always stops the wheel and the lights, whatever state it was in, and drops the
		// wait for full speed; CheckState adds it again on enable.
		Wheel.OnReachMaxSpeed -= OnWheelReachMaxSpeed;
		SetState(WheelPanelState.Disable);
	}

	void OnDestroy()
	{
		// OnDisable leaves OnWheelStop on the static event, so it is removed here when the panel
		// is destroyed.
		Wheel.OnSlowDownToEnd -= OnWheelStop;
	}

    public void Claim()
    {
		// Close Wheel Panel
		UIAssistant.main.ShowPreviousPageAfterAni();


		// Acquire Bag
		if (tempWheelItem != null)
		{
			List<int> wheelItems = new List<int>();

			// There is one list entry per unit, so an item count of 3 flies three icons.
			for (int i = 0; i < tempWheelItem.itemCount; i++)
			{
				wheelItems.Add(tempWheelItem.itemType);
			}

			UIMain.main.AcquireItems(wheelItems);
		}

    }

	public void ShowAd()
	{
		// Returns without showing anything when ads are unsupported, not initialized or already
		// showing.
		if(!AdsAssistant.isSupported)
		{
			return;
		}
		
		if(!AdsAssistant.isInitialized)
		{
			return;
		}
		
		if (AdsAssistant.isShowing)
		{
			return;
		}
		
		AdsAssistant.ShowAd(null, ShowAdFinish);
	}

	public void ShowAdFinish()
	{
		UIAssistant.main.ShowPageAfterAni("NetWaiting");

		StartCoroutine(SendAdFinishRequestRoutine());
	}

	IEnumerator SendAdFinishRequestRoutine()
	{
		yield return 0;
		
		PopUserManager.main.LoadFromProfileData();
		
		int userId = PopUserManager.main.popUser.userId;
		
		MySocket.main.SocketSuccess += OnAdsWheelSuccess;
		MySocket.main.SocketFailed += OnAdsWheelFail;

		// tempWheelId comes from the last play's reply; it is -1 if that play matched no wheel
		// item or no play has happened.
		ReqeustAdsWheel request = new ReqeustAdsWheel(userId,tempWheelId);
		
		MySocket.main.Send(request);
	}

	void OnAdsWheelSuccess(object sender, System.EventArgs e)
	{
		MySocket.main.SocketSuccess -= OnAdsWheelSuccess;
		MySocket.main.SocketFailed -= OnAdsWheelFail;

		ItemCounter.RefreshAll();
		UIAssistant.main.ShowPageAfterAni("LevelList");
		
		if (tempWheelItem != null)
		{
			List<int> wheelItems = new List<int>();
			
			// The ad reward doubles the count, so 3 units of an item fly six icons.
			for (int i = 0; i < tempWheelItem.itemCount * 2; i++)
			{
				wheelItems.Add(tempWheelItem.itemType);
			}
			
			UIMain.main.AcquireItems(wheelItems);
		}
	}

	void OnAdsWheelFail(object sender, System.EventArgs e)
	{
		MySocket.main.SocketSuccess -= OnAdsWheelSuccess;
		MySocket.main.SocketFailed -= OnAdsWheelFail;

		UIAssistant.main.ShowPreviousPage();
		UIAssistant.main.ShowPageAfterAni("NetOff");

		// The ad button is found by child name and made non-interactive after a failure, so it
		// cannot be pressed again from this claim view.
		if (claimObj.transform.FindChild("ShowAds"))
		{
			claimObj.transform.FindChild("ShowAds").GetComponent<Button>().interactable = false;
		}
	}
}
