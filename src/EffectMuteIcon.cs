/*
 * Shows the sprite for the current sound-effect mute state, refreshing on every OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class EffectMuteIcon : MonoBehaviour
{
	private Image image;
	
	public Sprite on;
	public Sprite off;
	
	
	
	void OnEnable()
    {
		UpdateIcon();
	}
	
	//自动更新icon
	public void UpdateIcon()
    {
		// Caches the Image on first use, so UpdateIcon works even before OnEnable has run.
		if(!image)
        {
			image = GetComponent<Image>();	
		}
		image.sprite = AudioAssistant.EffectMute()?off:on;
	}
}
