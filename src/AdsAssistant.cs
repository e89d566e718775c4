// Shows video ads through UnityEngine.Advertisements and reports a finished view.
using System;
using UnityEngine.Advertisements;

/// <summary>
/// Passes the Unity Advertisements state through three properties; ShowAd plays the zone's ad and
/// calls onFinished once the view ends.
/// </summary>
public static class AdsAssistant
{
	public static bool isSupported
	{
		get { return Advertisement.isSupported; }
	}

	public static bool isInitialized
	{
		get { return Advertisement.isInitialized; }
	}

	public static bool isShowing
	{
		get { return Advertisement.isShowing; }
	}

	public static void ShowAd(string zone, Action onFinished)
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = result =>
		{
			// A skipped or failed view, or a null onFinished, calls nothing.
			if (result == ShowResult.Finished && onFinished != null)
			{
				onFinished();
			}
		};
		Advertisement.Show(zone, options);
	}
}
