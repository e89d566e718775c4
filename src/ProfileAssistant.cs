// Holds the player's local profile: read from the device on start, written back on save.
using UnityEngine;
using PopFish;

public class ProfileAssistant : MonoBehaviour
{
	public static ProfileAssistant main;

	public UserProfile local_profile;

	void Awake()
	{
		main = this;
		local_profile = UserProfileUtils.ReadProfileFromDevice();
	}

	public void SaveUserInventory()
	{
		UserProfileUtils.WriteProfileOnDevice(local_profile);
	}
}
