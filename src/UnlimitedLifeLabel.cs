/*
 * Fills this object's Text with the hours configured for the purchase id in iap, so 24 becomes
 * "24h". The first matching entry is used, and the label is blanked when no entry matches or the
 * time is not positive.
 */
using UnityEngine;
using UnityEngine.UI;
using PopFish;

public class UnlimitedLifeLabel : MonoBehaviour
{
	public string iap;

	// Use this for initialization
	void Start ()
	{
		// With no configured list, the label keeps the text it already has.
		if (PopSettingAssistant.main.iapUnlimitedStaminaTimes != null)
		{
			var time = 0;
			foreach (var t in PopSettingAssistant.main.iapUnlimitedStaminaTimes)
			{
				if (t.iap == iap)
				{
					time = t.time;
                    break;
				}
			}

			Text label = GetComponent<Text>();

			if (label != null)
			{
				if (time > 0)
				{
					label.text = time + "h";
				}
				else
				{
					label.text = string.Empty;
				}
			}
		}
	}
}
