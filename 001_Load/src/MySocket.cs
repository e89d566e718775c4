// The game's client for its server: sends each Request and raises SocketSuccess or SocketFailed with the reply.
using System;
using UnityEngine;

public class MySocket : MonoBehaviour
{
	public static MySocket main;

	public string host;
	public int port;

	public event EventHandler SocketSuccess;
	public event EventHandler SocketFailed;

	void Awake()
	{
		main = this;
	}

	public void Send(Request request)
	{
		throw new NotImplementedException();
	}
}
