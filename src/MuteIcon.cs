/*
 * Shows the off sprite while AudioAssistant.main.mute is set and the on sprite otherwise,
 * refreshed on enable or by a call to UpdateIcon.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class MuteIcon : MonoBehaviour
{
	Image image;
	public Sprite on;
	public Sprite off;

	public void UpdateIcon()
	{
		// The Image is looked up only once both sprites are assigned; until then the icon is left
		// unchanged.
		if(null == image && null != on && null != off)
		{
			image = GetComponent<Image>();
		}

		if(null != image)
		{
			image.sprite = (AudioAssistant.main.mute ? off : on);
		}
	}
	
	void OnEnable()
	{
		UpdateIcon();
	}
}
