// Holds the player's server record (PopUser): keeps it, mirrors it with the local profile and builds the sync requests.
using System;
using UnityEngine;

public class PopUserManager : MonoBehaviour
{
	public const int TEMP_USER_ID = -1;

	public static PopUserManager main;

	public PopUser popUser;

	void Awake()
	{
		main = this;
	}

	public void SavePopUserToPrefs()
	{
		throw new NotImplementedException();
	}

	public void SavePopUserToPrefs(bool sync)
	{
		throw new NotImplementedException();
	}

	public void LoadFromProfileData()
	{
		throw new NotImplementedException();
	}

	public void SaveToProfileData(bool writeOnDevice)
	{
		throw new NotImplementedException();
	}

	public void SavePlayerPopRequest(PopRequest request)
	{
		throw new NotImplementedException();
	}

	public RequestSyncData GenerateSyncSendData()
	{
		throw new NotImplementedException();
	}

	public RequestTempUser GenerateTempUserSendData()
	{
		throw new NotImplementedException();
	}

	public RequestSyncBackgroud GenerateSyncBackgroudData()
	{
		throw new NotImplementedException();
	}
}
