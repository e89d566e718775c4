// Stand-in for UnityEngine.Advertisements: an ad "plays" for a frame and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get { return true; } }
		public static bool isShowing { get; private set; }

		public static bool IsReady() { return !isShowing; }
		public static bool IsReady(string placementId) { return !isShowing; }

		/// <summary>
		/// Always reports Finished; real Unity Ads may also report Skipped or Failed.
		/// </summary>
		public static void Show(string placementId, ShowOptions options)
		{
			isShowing = true;
			Debug.Log("Advertisement: showing " + placementId);
			Engine.Post(() =>
			{
				isShowing = false;
				options?.resultCallback?.Invoke(ShowResult.Finished);
			});
		}
	}
}
