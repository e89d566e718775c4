/*
 * Keeps a red marker on the gift button in step with PopMailManager.main's mail list: the marker
 * shows while mPopMails holds at least one mail. OnEnable reads the current list, subscribes to
 * the manager's fetch, gift and delete events, then asks it to check mail; every subscribed event,
 * failures included, just re-reads the list. OnDisable removes the same eight subscriptions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyGiftButton : MonoBehaviour
{
	public Transform redTransform;

	void OnEnable()
	{
		// Shows the state of the list already held, before the check answers.
		ResetState();

		PopMailManager.main.GetAllMailSuccessCallBack += GetAllMailSuccessCallBack;
		PopMailManager.main.GetAllGiftSuccessCallBack += GetAllMailSuccessCallBack;
		PopMailManager.main.GetGiftSuccessCallBack += GetGiftSuccessCallBack;
		// Failures also re-read the list, so the marker reflects whatever the manager still holds.
		PopMailManager.main.GetAllMailFailedCallBack += FailedCallBack;
		PopMailManager.main.GetGiftFailedCallBack += FailedCallBack;
		PopMailManager.main.GetAllGiftFailedCallBack += FailedCallBack;
		PopMailManager.main.MailDeleteCallBack += DeleteGiftCallBack;
		PopMailManager.main.MailDeleteAllCallBack += DeleteGiftCallBack;

		PopMailManager.main.CheckAllMail();
	}

	void OnDisable()
	{
		PopMailManager.main.GetAllMailSuccessCallBack -= GetAllMailSuccessCallBack;
		PopMailManager.main.GetAllGiftSuccessCallBack -= GetAllMailSuccessCallBack;
		PopMailManager.main.GetGiftSuccessCallBack -= GetGiftSuccessCallBack;
		PopMailManager.main.GetAllMailFailedCallBack -= FailedCallBack;
		PopMailManager.main.GetGiftFailedCallBack -= FailedCallBack;
		PopMailManager.main.GetAllGiftFailedCallBack -= FailedCallBack;
		PopMailManager.main.MailDeleteCallBack -= DeleteGiftCallBack;
		PopMailManager.main.MailDeleteAllCallBack -= DeleteGiftCallBack;
	}

	private void GetAllMailSuccessCallBack(object sender, EventArgs e)
	{
		ResetState();
	}

	private void GetGiftSuccessCallBack(object sender, EventArgs e)
	{
		ResetState();
	}

	private void GetAllGiftSuccessCallBack(object sender, EventArgs e)
	{
		ResetState();
	}
	
	private void DeleteGiftCallBack(object sender, EventArgs e)
	{
		ResetState();
	}

	private void FailedCallBack(object sender, EventArgs e)
	{
		ResetState();
	}

	enum MyGiftButtonState
	{
		HaveGift,
		NoGift
	}

	private void ResetState()
	{
		if (CheckHasGift())
		{
			SetButtonState(MyGiftButtonState.HaveGift);
		}
		else
		{
			SetButtonState(MyGiftButtonState.NoGift);
		}
	}

	private bool CheckHasGift()
	{
		// Any null along the chain, or an empty list, counts as no gift.
		if (PopMailManager.main != null && PopMailManager.main.mPopMails != null && PopMailManager.main.mPopMails.content != null 
			&& PopMailManager.main.mPopMails.content.Count > 0)
		{
			return true;
		}
		return false;
	}

	private void SetButtonState(MyGiftButtonState state)
	{
		switch(state)
		{
			case MyGiftButtonState.HaveGift:
				if (redTransform != null)
				{
					redTransform.gameObject.SetActive(true);
				}
				break;
			case MyGiftButtonState.NoGift:
				if (redTransform != null)
				{
					redTransform.gameObject.SetActive(false);
				}
				break;
		}
	}
}
