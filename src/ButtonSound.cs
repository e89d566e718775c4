/*
 * Plays the named sound through AudioAssistant each time this object's Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonSound : MonoBehaviour {

	public string sound = "UIButton";
	void Start () {
		GetComponent<Button> ().onClick.AddListener (OnClick);
	}

	void OnClick()
	{
		AudioAssistant.Shot (sound);
	}
}
