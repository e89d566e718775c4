/*
 * Fills one mail row in the gift list from a PopMail and lets the player claim it. Init sets
 * localised title and content and picks the gift or lives panel by mail type; lives mails replace
 * the text with a message naming the sender. Claim asks PopMailManager.main for the gift and, on
 * success, shows the gifts, deletes the mail and refreshes item counters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyGiftItem : MonoBehaviour
{
	public GameObject giftPanel;
	public GameObject livesPanel;
	public SnsUserInfo snsUserInfo;

	public GridLayoutGroup gridGroup;
	public Text title;
	public Text content;
	public int mId;
	private PopMail mPopMail;
	private bool mIsSending;

	public void Init(PopMail mail)
	{
		mPopMail = mail;
		mPopMail.translateToGiftItem();
		if (mail != null)
		{
			mId = mail.id;
			if (title != null)
			{
				string t = I2.Loc.ScriptLocalization.Get(mail.title);
				// A key with no translation falls back to the raw mail text.
				if (string.IsNullOrEmpty(t))
				{
					t = mail.title;
				}
				title.text = t;
			}
			if (content != null)
			{
				string c = I2.Loc.ScriptLocalization.Get(mail.content);
				if (string.IsNullOrEmpty(c))
				{
					c = mail.content;
				}
				content.text = c;
			}

			// Types other than GIFT and LIVES leave both panels as they were.
			switch ((PopMail.MailType)mail.type)
			{
				case PopMail.MailType.GIFT:
					giftPanel.SetActive(true);
					livesPanel.SetActive(false);
					break;
				case PopMail.MailType.LIVES:
					giftPanel.SetActive(false);
					livesPanel.SetActive(true);
					SetLivesMailUI(mail);
					break;
			}

		}
	}

	private void SetLivesMailUI(PopMail mail)
	{
		int userId = mail.senderId;
		// Stays "XXX" when snsUserInfo is unassigned or the sender is not in SnsSDKMgr.friends;
		// that name goes into the {0} slot of the localised content.
		string userName = "XXX";
		if (snsUserInfo && SnsSDKMgr.friends.ContainsKey(userId))
		{
			PopFriendData popFriendData = SnsSDKMgr.friends[userId];
			string snsId = popFriendData.snsAccount;
			userName = RankPanel.getName(popFriendData.snsName, userId);

			snsUserInfo.snsId = snsId;
			snsUserInfo.snsName = userName;
			snsUserInfo.userId = userId;
			snsUserInfo.playerImageUrl = popFriendData.snsIcon;
			SnsUserImage.RefreshAll();
		}

		string titleContent = I2.Loc.ScriptLocalization.Get("MyGiftItem_Lives_Title");
		string contentContent = I2.Loc.ScriptLocalization.Get("MyGiftItem_Lives_Content");
		contentContent = string.Format(contentContent, userName);
		if (title != null)
		{
			title.text = titleContent;
		}
		if (content != null)
		{
			content.text = contentContent;
		}
	}
	
	public void Claim()
	{
		// mIsSending blocks repeat taps until success or failure clears it.
		if (mIsSending)
		{
			return;
		}
		
		mIsSending = true;
		PopMailManager.main.GetGiftSuccessCallBack += OnGetGiftSuccess;
		PopMailManager.main.GetGiftFailedCallBack += OnGetGiftFailed;
		int mailId = mPopMail.id;
		PopMailManager.main.GetGift(mailId);
	}
	
	void OnGetGiftSuccess(object sender, System.EventArgs e)
	{
		mIsSending = false;
		PopMailManager.main.GetGiftSuccessCallBack -= OnGetGiftSuccess;
		PopMailManager.main.GetGiftFailedCallBack -= OnGetGiftFailed;
		UIAssistant.main.ShowPage("Gift", mPopMail.gifts);
		PopMailManager.main.DeleteGift(mPopMail.id);
		ItemCounter.RefreshAll();
	}
	
	void OnGetGiftFailed(object sender, System.EventArgs e)
	{
		mIsSending = false;
		PopMailManager.main.GetGiftSuccessCallBack -= OnGetGiftSuccess;
		PopMailManager.main.GetGiftFailedCallBack -= OnGetGiftFailed;
		UIAssistant.main.ShowTips("NetOff_Desc");
	}
}
