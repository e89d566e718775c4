/*
 * Displays one incoming friend-request mail and forwards the accept or decline choice to the
 * enclosing MessagePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendMessageItem : MonoBehaviour
{

	public Image image;
	public Text name;
	public int mailId;
	public int userId;
	
	public void Init(PopMail u)
	{
		if(u == null)
			return;
		mailId = u.id;
		userId = u.senderId;
		name.text = u.senderName;
		// Loads the sender icon asynchronously at 120×120. The callback checks image in case the
		// item was destroyed before the load finished.
		if(u.senderIcon != string.Empty)
		{
			SnsSDKMgr.main.LoadImageFrom(u.senderId, u.senderIcon, 120, 120, (obj) =>
			{
				if(obj != null && image != null)
				{
					image.sprite = obj;
				}
			});
		}

	}
	
	public void ClickYes()
	{
		
		// Looks up the enclosing MessagePanel at click time, so the item must sit under one.
		this.GetComponentInParent<MessagePanel>().SendAcceptFriendRequest(mailId, userId);
	}
	
	public void ClickNo()
	{
		this.GetComponentInParent<MessagePanel>().SendDeclineFriendRequest(mailId, userId);
	}
}
