/*
 * Parents a content item to this panel while it is shown. The item is named by the page parameter
 * or by a default key. Close requests only take effect after minShowTime seconds.
 */
using System;
using UnityEngine;

public class MapCompleteShow : MonoBehaviour
{
	private GameObject mapShowObj;

	public float minShowTime = 1f;

	private DateTime startTime = DateTime.Now;

	private void OnEnable()
	{
		startTime = DateTime.Now;
		if (UIAssistant.main.GetCurrentPageParam() != null)
		{
			// The parameter is cast to string to use it as the item key.
			mapShowObj = ContentAssistant.main.GetItem(UIAssistant.main.GetCurrentPageParam() as string, true);
		}
		else
		{
			mapShowObj = ContentAssistant.main.GetItem("Map1Complete", true);
		}
		mapShowObj.transform.SetParent(transform);
		// Resets the scale and centres the item within this panel.
		mapShowObj.transform.localScale = new Vector3(1f, 1f, 1f);
		mapShowObj.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
	}

	public void OnClose()
	{
		DateTime now = DateTime.Now;
		// Close requests arriving earlier are ignored entirely; with minShowTime 1, a click at 0.4
		// seconds does nothing.
		if (!((now - startTime).TotalSeconds < minShowTime))
		{
			if (mapShowObj != null)
			{
				// The item is detached from this panel before it is destroyed.
				mapShowObj.transform.SetParent(null);
				ContentAssistant.main.DestroyItem(mapShowObj);
				mapShowObj = null;
			}
			UIAssistant.main.ShowPreviousPage();
		}
	}
}
