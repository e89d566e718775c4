/*
 * Lists the player's mail gifts in a scroll view and lets them all be claimed at once. Enabling
 * subscribes to the mail manager's load and delete events and asks it to check mail. The load
 * reply, success or failure, unsubscribes both load handlers, so only one reply fills the view per
 * enable. While enabled, single and bulk deletions remove items from the view. Claiming merges
 * gift counts by item id across the cached mails, shows them on the gift page, then requests
 * deletion of all gifts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MyGiftPanel : MonoBehaviour
{
    [SerializeField]
    public MyGiftScrollView giftScrollView;

    public void SendGetAllGift()
    {
        // With no cached mail, missing content or an empty list, no claim request is sent.
        if (PopMailManager.main.mPopMails == null || PopMailManager.main.mPopMails.content == null || PopMailManager.main.mPopMails.content.Count <= 0)
        {
            return;
        }
        // These handlers detach themselves on success or failure, so each claim subscribes afresh,
        // once however often it is tapped before the reply.
        PopMailManager.main.GetAllGiftSuccessCallBack -= OnGetAllGiftSuccess;
        PopMailManager.main.GetAllGiftFailedCallBack -= OnGetAllGiftFailed;
        PopMailManager.main.GetAllGiftSuccessCallBack += OnGetAllGiftSuccess;
        PopMailManager.main.GetAllGiftFailedCallBack += OnGetAllGiftFailed;
        PopMailManager.main.GetAllGift();
    }   


	void OnEnable()
	{
		PopMailManager.main.GetAllMailSuccessCallBack += OnGetGiftSuccess;
		PopMailManager.main.GetAllMailFailedCallBack += OnGetGiftFailed;
        PopMailManager.main.MailDeleteCallBack += OnMailDeleteChanged;
        PopMailManager.main.MailDeleteAllCallBack += OnMailDeleteAllChanged;
		PopMailManager.main.CheckAllMail();
	}

	void OnDisable()
	{
        // Clearing here means the load on the next enable starts from an empty view instead of
        // adding items to old ones.
        giftScrollView.RemoveAllItem();
        PopMailManager.main.GetAllMailSuccessCallBack -= OnGetGiftSuccess;
        PopMailManager.main.GetAllMailFailedCallBack -= OnGetGiftFailed;
        PopMailManager.main.MailDeleteCallBack -= OnMailDeleteChanged;
        PopMailManager.main.MailDeleteAllCallBack -= OnMailDeleteAllChanged;
    }

	void OnGetGiftSuccess(object sender, System.EventArgs e)
	{
        PopMailManager.main.GetAllMailSuccessCallBack -= OnGetGiftSuccess;
        PopMailManager.main.GetAllMailFailedCallBack -= OnGetGiftFailed;
		PopMails popMails = e as PopMails;
		if (popMails != null)
		{
			foreach (var popMail in popMails.content)
			{
				giftScrollView.AddMailItem(popMail);
			}
		}
	}

	/// <summary>
	/// A failed load leaves the view unchanged and only shows the tip.
	/// </summary>
	void OnGetGiftFailed(object sender, System.EventArgs e)
	{
        PopMailManager.main.GetAllMailSuccessCallBack -= OnGetGiftSuccess;
        PopMailManager.main.GetAllMailFailedCallBack -= OnGetGiftFailed;
		UIAssistant.main.ShowTips("NetOff_Desc");
	}

    void OnMailDeleteChanged(object sender, System.EventArgs e)
    {
        // The event args carry the deleted mail, whose id picks the item to remove.
        PopMail popMail = e as PopMail;
        giftScrollView.RemoveMailItem(popMail.id);
    }

    void OnMailDeleteAllChanged(object sender, System.EventArgs e)
    {
        giftScrollView.RemoveAllItem();
    }

    void OnGetAllGiftSuccess(object sender, System.EventArgs e)
    {
        PopMailManager.main.GetAllGiftSuccessCallBack -= OnGetAllGiftSuccess;
        PopMailManager.main.GetAllGiftFailedCallBack -= OnGetAllGiftFailed;
        List<GameItemWithNum> itemWithNumList = new List<GameItemWithNum>();
        if (PopMailManager.main.mPopMails != null && PopMailManager.main.mPopMails.content != null) 
        { 
            // Totals are built from the cached mails, not from the claim reply.
            foreach (var popMail in PopMailManager.main.mPopMails.content) 
            { 
                foreach (var item in popMail.gifts) 
                { 
                    // Mails holding gifts (A,2),(B,1) and (A,3) give A with 5 and B with 1.
                    var findItem = itemWithNumList.Find(obj => obj.itemId == item.itemId); 
                    if (findItem != null) 
                    { 
                        findItem.itemNum += item.itemNum; 
                    } 
                    else 
                    { 
                        // A copy of the first gift of each id is stored, so the sums leave the
                        // mail's gift as it is.
                        itemWithNumList.Add(new GameItemWithNum(item.itemId, item.itemNum)); 
                    }
                }
            }
        }

        // The page gets the merged list before deletion is requested, so it does not depend on the
        // cache afterwards.
        UIAssistant.main.ShowPage("Gift", itemWithNumList);
        PopMailManager.main.DeleteAllGift();
    }

    void OnGetAllGiftFailed(object sender, System.EventArgs e)
    {
        // On failure nothing is shown, and the gifts stay in the view for another claim.
        PopMailManager.main.GetAllGiftSuccessCallBack -= OnGetAllGiftSuccess;
        PopMailManager.main.GetAllGiftFailedCallBack -= OnGetAllGiftFailed;
    }
}
