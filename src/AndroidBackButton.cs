/*
 * Makes the Escape key, which is the Android back key, click this button.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AndroidBackButton : MonoBehaviour {

	private Button button;
	void Awake () {
		button = gameObject.GetComponent<Button>();
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Runs the button's own click handlers.
			button.onClick.Invoke();
		}
	}
}
