// The game's manager objects that both scenes held: the server client (127.0.0.1 and the port of
// GAME_SERVER_PORT, default 7770), the settings, the player's profile and user record, and the SDK glue.
using System;
using UnityEngine;

public static class Managers
{
	public static int ServerPort
	{
		get
		{
			int port;
			return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port) ? port : 7770;
		}
	}

	public static GameObject Build()
	{
		GameObject go = new GameObject("Managers");
		PopSettingAssistant settings = go.AddComponent<PopSettingAssistant>();
		settings.appId = "1000000000";
		settings.build = 1;
		settings.payMethods.Add(PopSettingAssistant.PayMethod.Spine);
		settings.shareServer = "http://127.0.0.1:" + (ServerPort + 1);
		go.AddComponent<PopLevels>().levelsVersion = "v1";
		MySocket socket = go.AddComponent<MySocket>();
		socket.host = "127.0.0.1";
		socket.port = ServerPort;
		go.AddComponent<ProfileAssistant>();
		go.AddComponent<PopUserManager>();
		go.AddComponent<LiveSystemAssistant>();
		go.AddComponent<SpineSDK>();
		go.AddComponent<SpineSDKUserMgr>();
		go.AddComponent<SnsSDKMgr>();
		return go;
	}
}
