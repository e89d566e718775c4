// A shared raw TCP connection that sends byte messages (used by SendText).
using System;

public class ConnectSocket
{
	private static ConnectSocket instance;

	public static ConnectSocket getSocketInstance()
	{
		if (instance == null)
			instance = new ConnectSocket();
		return instance;
	}

	public void sendMSG(byte[] msg)
	{
		throw new NotImplementedException();
	}
}
