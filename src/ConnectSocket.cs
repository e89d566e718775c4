// A shared raw TCP connection that sends byte messages (used by SendText), to the server the scene's MySocket names.
using System;
using System.Net.Sockets;
using UnityEngine;

public class ConnectSocket
{
	private static ConnectSocket instance;

	private TcpClient client;
	private int port;

	public static ConnectSocket getSocketInstance()
	{
		if (instance == null)
			instance = new ConnectSocket();
		return instance;
	}

	public void sendMSG(byte[] msg)
	{
		try
		{
			// A new server (another port) or a lost connection gets a new connection.
			if (client == null || !client.Connected || port != MySocket.main.port)
			{
				if (client != null)
					client.Close();
				port = MySocket.main.port;
				client = new TcpClient(MySocket.main.host, port);
			}
			client.GetStream().Write(msg, 0, msg.Length);
		}
		catch (Exception e)
		{
			client = null;
			Debug.LogWarning("ConnectSocket: " + e.Message);
		}
	}
}
