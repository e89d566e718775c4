/*
 * Applies a shared static background sprite to this Image when enabled and whenever the screen is
 * resized.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class FieldBackground : MonoBehaviour
{
	private Image image;
	public static Sprite background;

	void Awake ()
    {
		image = GetComponent<Image>();
		UIAssistant.onScreenResize += LoadBackground;
	}
	
	void OnEnable()
    {
		LoadBackground();
    }

	void OnDestroy()
	{
		// Removes the handler from the static event so it does not keep a reference to this
		// destroyed component.
		UIAssistant.onScreenResize -= LoadBackground;
	}
    
    void LoadBackground()
    {
		// While no sprite has been set, the Image keeps whatever sprite it already had.
		if(background == null)
        {
			return;
		}
		
		image.sprite = background;
	}


}
