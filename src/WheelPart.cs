/*
 * Shows one wheel slot's item: it copies the sprite of the "Icon_" item into image and writes the
 * count, which is blank for a count of 1 or less. For NoLimitLives the count always gets an H
 * suffix instead, so 1 becomes "1H".
 */
using UnityEngine;
using PopFish;
using UnityEngine.UI;

public class WheelPart : MonoBehaviour {

	public int partId;
	public string itemString;

	public Text itemName;
	public Image image;

	public void InitWithItem(string itemString,int itemCount)
	{
		string itemStr = "Icon_" + itemString;

		GameObject item = ContentAssistant.main.GetItem(itemStr, true);

		if (image != null && item != null)
		{
			image.sprite = item.GetComponent<Image>().sprite;		
		}	

		if (itemName) 
		{
			if (itemCount > 1)
			{
				itemName.text = itemCount.ToString();
			}
			else
			{
				itemName.text = string.Empty;
			}
		}	

		if (itemString == "NoLimitLives" && itemName)
		{
			itemName.text = itemCount.ToString() + "H";
		}

		// The fetched item is used only for its sprite and is handed back at the end.
		ContentAssistant.main.DestroyItem(item);
	}

}
