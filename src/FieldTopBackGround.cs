/*
 * Applies the shared sky and grass sprites to their two Images on enable and on screen resize.
 */
using UnityEngine;
using UnityEngine.UI;

public class FieldTopBackGround : MonoBehaviour {

	public static Sprite bgSky;
	public static Sprite bgGrass;
	public Image skyImg;
	public Image grassImg;

	void Awake ()
	{
		UIAssistant.onScreenResize += LoadBackground;
	}
	
	void OnEnable()
	{
		LoadBackground();
	}

	void OnDestroy()
	{
		UIAssistant.onScreenResize -= LoadBackground;
	}
	
	void LoadBackground()
	{
		// Each image is updated on its own, so a missing sprite or Image skips only that one.
		if(bgSky != null && skyImg != null)
		{
			skyImg.sprite = bgSky;
		}

		if(bgGrass != null && grassImg != null)
		{
			grassImg.sprite = bgGrass;
		}
	}

}
