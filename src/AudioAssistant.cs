// Sound: plays the named sound effects unless effects are muted; mute is the music switch, both kept in PlayerPrefs
// and switched by the sound buttons (ToggleMute, ToggleEffectMute).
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

	public void ToggleMute()
	{
		mute = !mute;
		PlayerPrefs.SetInt("Mute", mute ? 1 : 0);
	}

	public void ToggleEffectMute()
	{
		PlayerPrefs.SetInt("EffectMute", EffectMute() ? 0 : 1);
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
