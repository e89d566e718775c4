// Stand-in for the Facebook SDK (Facebook.Unity): analytics only log.
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public static void LogAppEvent(string logEvent) { Debug.Log("FB app event: " + logEvent); }
	}
}
