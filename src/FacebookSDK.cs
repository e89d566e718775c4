// The game's glue over Facebook.Unity: app events for Facebook analytics.
using Facebook.Unity;

public static class FacebookSDK
{
	public static void LogCustomEvent(string eventName)
	{
		FB.LogAppEvent(eventName);
	}
}
