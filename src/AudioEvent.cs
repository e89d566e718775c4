/*
 * Forwards a clip name to AudioAssistant.Shot from an instance method.
 */
using UnityEngine;

public class AudioEvent : MonoBehaviour {

	public void SoundShot(string clip){
		AudioAssistant.Shot(clip);
	}
}
