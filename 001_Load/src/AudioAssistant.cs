// Sound: plays the named sound effects unless effects are muted; mute is the music switch, both kept in PlayerPrefs.
using UnityEngine;

public class AudioAssistant : MonoBehaviour
{
	public static AudioAssistant main;

	public bool mute = false;

	void Awake()
	{
		main = this;
		mute = PlayerPrefs.GetInt("Mute") == 1;
	}

	public static bool EffectMute()
	{
		return PlayerPrefs.GetInt("EffectMute") == 1;
	}

	public static void Shot(string clip)
	{
		if (EffectMute())
			return;
		Debug.Log("Sound: " + clip);
	}
}
