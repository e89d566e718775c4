// The crush part of a plain colour cube; chip is the cube's Chip.
using UnityEngine;

public class DestroyCube : MonoBehaviour
{
	public Chip chip;

	bool mMatching = false;
	/// <summary>
	/// The session's matching counter moves only when the flag flips.
	/// </summary>
	public bool matching
	{
		get {
			return mMatching;
		}
		set {
			if (value == mMatching) {
				return;
			}
			mMatching = value;
			if (mMatching) {
				PopSessionAssistant.main.matching++;
			}
			else {
				PopSessionAssistant.main.matching--;
			}
		}
	}

	void Awake()
	{
		chip = GetComponent<Chip>();
	}
}
