/*
 * Sets whether an ad button can be pressed from the ads state read once in Awake; later changes to
 * that state do not update it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AdsButton : MonoBehaviour {

    //Disables button if unsupported
	void Awake () {
        Button button = GetComponent<Button>();
        if(button != null)
        {
            if(AdsAssistant.isSupported == false || AdsAssistant.isInitialized == false || AdsAssistant.isShowing == true)
            {
                button.interactable = false;
            }
            else
            {
                button.interactable = true;
            }
        }
	}
}
