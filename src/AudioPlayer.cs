/*
 * Instance wrapper that plays a sound by name through AudioAssistant.Shot.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

	public void Play(string name){
		AudioAssistant.Shot(name);
	}

}
