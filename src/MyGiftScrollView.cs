// The mailbox list: one MyGiftItem row a mail, named by the mail's id, under contentTransform.
using UnityEngine;

/// <summary>
/// Keeps one row per mail under contentTransform: each added mail gets a copy of itemTemplate, and
/// rows are removed by mId or all together, inactive rows included.
/// </summary>
public class MyGiftScrollView : MonoBehaviour
{
	public RectTransform contentTransform;
	public MyGiftItem itemTemplate;

	public void AddMailItem(PopMail mail)
	{
		MyGiftItem item = Instantiate(itemTemplate);
		item.Init(mail);
		item.name = "Mail" + mail.id;
		item.transform.SetParent(contentTransform);
		// SetParent keeps the world scale by default, so the row's scale is reset under its new
		// parent.
		item.transform.localScale = new Vector3(1, 1, 1);
	}

	public void RemoveMailItem(int mailId)
	{
		foreach (MyGiftItem item in contentTransform.GetComponentsInChildren<MyGiftItem>(true))
		{
			if (item.mId == mailId)
				Destroy(item.gameObject);
		}
	}

	public void RemoveAllItem()
	{
		foreach (MyGiftItem item in contentTransform.GetComponentsInChildren<MyGiftItem>(true))
		{
			Destroy(item.gameObject);
		}
	}
}
