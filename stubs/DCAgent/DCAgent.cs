// Stand-in for the DataEye analytics SDK (DCAgent): analytics only log.
using UnityEngine;

public class DCAgent
{
	static readonly DCAgent instance = new DCAgent();

	public static DCAgent getInstance() { return instance; }

	public void initWithAppIdAndChannelId(string appId, string channelId)
	{
		Debug.Log("DCAgent: init for channel " + channelId);
	}
}
