// Request to the game server: starts an Oppo payment order for a product. The server answers the order
// (OppoSDK.OppoCurrentOrder), which this request hands on to OppoOrderAssistant.DoPay.
using System;

public class RequestOppoStart : Request
{
	public string iap;

	public RequestOppoStart(string iap)
	{
		this.iap = iap;
		MySocket.main.SocketSuccess += OnStarted;
	}

	// The server's answer, with the request it answers.
	public class Started : EventArgs
	{
		public OppoSDK.OppoCurrentOrder content;
		public Request request;
	}

	void OnStarted(object sender, EventArgs e)
	{
		Started started = e as Started;
		if (started == null || started.request != this)
		{
			return;
		}
		MySocket.main.SocketSuccess -= OnStarted;
		OppoSDK.OppoOrderAssistant.DoPay(started.content.content);
	}
}
