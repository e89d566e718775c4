// Stand-in for the Facebook SDK (Facebook.Unity): app events only log; login, the Graph API's /me and /me/friends,
// app requests and shares answer a frame later for the stand-in account (env GAME_ACCOUNT_ID, GAME_ACCOUNT_NAME,
// and GAME_ACCOUNT_FRIENDS: its friends' ids, comma-separated, default "fb-9002").
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IShareResult : IResult { }

	public enum HttpMethod { GET, POST, DELETE }

	public class AccessToken
	{
		public string UserId { get; private set; }
		public static AccessToken CurrentAccessToken { get { return FB.IsLoggedIn ? new AccessToken { UserId = AndroidPhone.AccountId } : null; } }
	}

	public static class FB
	{
		class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
		{
			public string Error { get; set; }
			/// <summary>
			/// Always false here; the real SDK reports true when the player cancels a dialog.
			/// </summary>
			public bool Cancelled { get { return false; } }
			public IDictionary<string, object> ResultDictionary { get; set; }
		}

		// The run (Engine.Generation) whose player logged in: a new run starts logged out.
		static int loggedIn = -1;

		public static bool IsLoggedIn { get { return loggedIn == Engine.Generation; } }

		public static void LogAppEvent(string logEvent) { Debug.Log("FB app event: " + logEvent); }

		/// <summary>
		/// Logs in at once and ignores the permissions; the real SDK shows a login dialog first.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			loggedIn = Engine.Generation;
			Answer(callback, new Result { ResultDictionary = new Dictionary<string, object> { { "user_id", AndroidPhone.AccountId } } });
		}

		public static void LogOut() { loggedIn = -1; }

		/// <summary>
		/// Method and form data are ignored and only /me and /me/friends answer; the real SDK sends
		/// the query to the Graph API.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			string path = query.Split('?')[0].Trim('/');
			var result = new Result();
			if (!IsLoggedIn) result.Error = "not logged in";
			else if (path == "me") result.ResultDictionary = new Dictionary<string, object> { { "id", AndroidPhone.AccountId }, { "name", AndroidPhone.AccountName } };
			else if (path == "me/friends")
			{
				string ids = Environment.GetEnvironmentVariable("GAME_ACCOUNT_FRIENDS") ?? "fb-9002";
				List<object> data = ids.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(id => (object)new Dictionary<string, object> { { "id", id.Trim() } }).ToList();
				result.ResultDictionary = new Dictionary<string, object> { { "data", data } };
			}
			else result.Error = "unknown query " + query;
			Answer(callback, result);
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Debug.Log("FB app request: " + message);
			Answer(callback, new Result { Error = IsLoggedIn ? null : "not logged in" });
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("FB share: " + contentURL);
			Answer(callback, new Result());
		}

		static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null) Engine.Post(() => callback(result));
		}
	}
}
