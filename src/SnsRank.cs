/*
 * Writes an integer rank into a Text, defaulting to the Text on the same object and ignoring calls
 * when none is found.
 */
using UnityEngine;

public class SnsRank : MonoBehaviour {
	public UnityEngine.UI.Text rankText;

	// Use this for initialization
	void Awake () {
		if (rankText == null) {
			rankText = GetComponent<UnityEngine.UI.Text>();
		}
	}
	
	public void SetRank (int rank) {
		if (rankText == null) {
			return;
		}
		rankText.text = rank.ToString();
	}
}
