// Stand-in for the game's server: JSON lines over TCP on 127.0.0.1:port for the game's requests, and HTTP GET on
// 127.0.0.1:port+1 for the level bundles. State is kept in memory, seeded from a JSON file; every reply is
// computed from the request and that state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server : IDisposable
	{
		static readonly UTF8Encoding utf8 = new UTF8Encoding(false);
		const string CodeChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

		readonly object gate = new object();
		readonly List<User> users = new List<User>();
		readonly List<Feedback> feedbacks = new List<Feedback>();
		// Which user a platform account id (huId) reaches now.
		readonly Dictionary<string, int> huIndex = new Dictionary<string, int>();
		// What later issues serve (mails with gifts, wheel items…), kept from the seed as it is.
		readonly JArray mails;
		readonly JArray wheelItems;
		readonly Random random = new Random(4);
		readonly Dictionary<string, Func<JObject, Reply>> handlers;
		readonly HashSet<TcpClient> connections = new HashSet<TcpClient>();
		TcpListener tcp;
		TcpListener http;
		int nextUserId = 10001;

		/// <summary>Settings from the seed file (minBuild, levelVersion…); tests may change them while it runs.</summary>
		public Settings Settings { get; }
		/// <summary>The TCP port of the requests (the HTTP port is one more), once started.</summary>
		public int Port { get; private set; }
		public int HttpPort { get { return Port + 1; } }
		/// <summary>Where the one-line log of each request goes (standard output by default).</summary>
		public Action<string> Log = Console.WriteLine;

		struct Reply
		{
			public string type;
			public JToken content;
			public Reply(string type, JToken content) { this.type = type; this.content = content; }
		}

		class RequestError : Exception
		{
			public RequestError(string message) : base(message) { }
		}

		/// <summary>A server whose settings, other players and later kinds of data come from this seed JSON.</summary>
		public Server(string seedJson)
		{
			JObject seed = string.IsNullOrWhiteSpace(seedJson) ? new JObject() : JObject.Parse(seedJson);
			Settings = seed.ToObject<Settings>() ?? new Settings();
			foreach (JObject u in (seed["users"] as JArray ?? new JArray()).OfType<JObject>())
			{
				User user = u.ToObject<User>();
				if (user.userId <= 0) user.userId = nextUserId;
				if (!string.IsNullOrEmpty(user.huId)) Reach(user, user.huId, false);
				if (string.IsNullOrEmpty(user.uniqueCode)) user.uniqueCode = NewUniqueCode();
				if (user.staminaTime == 0) user.staminaTime = Now();
				foreach (Score s in user.scores) s.userId = user.userId;
				users.Add(user);
				nextUserId = Math.Max(nextUserId, user.userId + 1);
			}
			mails = seed["mails"] as JArray ?? new JArray();
			wheelItems = seed["wheelItems"] as JArray ?? new JArray();
			LoadFriends(seed);
			handlers = new Dictionary<string, Func<JObject, Reply>>
			{
				{ "RequestCheckVersion", CheckVersion },
				{ "RequestNewUser", NewUser },
				{ "RequestTempUser", TempUser },
				{ "RequestBindUser", BindUser },
				{ "RequestSyncData", SyncData },
				{ "RequestAccountTransfer", AccountTransfer },
				{ "RequestFeedback", AddFeedback },
				{ "RequestMidasInfo", MidasInfo },
				{ "RequestGetFriendsNew", FriendsNew },
				{ "RequestBindSns", BindUser },
				{ "RequestUnbindSNS", UnbindSns },
				{ "RequestGetFriendsLevelScore", FriendsLevelScore },
				{ "RequestGetGlobalLevelScore", GlobalLevelScore },
				{ "RequestSendLifeToFriends", SendLives },
				{ "RequestGetNearby", Nearby },
				{ "RequestFindUser", FindPlayer },
				{ "RequestAddNearby", AddFriend },
				{ "RequestAddSnsFriends", AddFriend },
				{ "RequestGetMessage", FriendMessages },
				{ "RequestAcceptFriend", AcceptFriend },
				{ "RequestDeclineFriend", DeclineFriend },
				{ "RequestMessageGetAll", r => ChatLines(r, true) },
				{ "RequestMessageGetNew", r => ChatLines(r, false) },
				{ "RequestMessageSend", SendChat },
				{ "RequestSyncBackgroud", SyncBackgroud },
				{ "RequestBuyStamina", BuyStamina },
				{ "RequestContinue", Continue },
				{ "RequestBuyItem", BuyItem },
				{ "RequestMidasPayStart", MidasPayStart },
				{ "RequestMeizuStart", MeizuStart },
				{ "RequestOppoStart", OppoStart },
				{ "RequestOppoComplete", OppoComplete },
				{ "RequestPlayWheel", PlayWheel },
				{ "ReqeustAdsWheel", AdsWheel },
				{ "RequestAdsLife", AdsLife },
			};
		}

		// ---- what tests read ----

		/// <summary>Copies of the users the server keeps.</summary>
		public User[] Users { get { lock (gate) return users.Select(u => u.Copy()).ToArray(); } }
		/// <summary>Copies of the feedbacks received, oldest first.</summary>
		public Feedback[] Feedbacks
		{
			get { lock (gate) return feedbacks.Select(f => new Feedback { userId = f.userId, email = f.email, content = f.content, time = f.time }).ToArray(); }
		}
		public User FindUser(int userId) { lock (gate) return ById(userId)?.Copy(); }
		public User FindUserByHuId(string huId) { lock (gate) return ByHuId(huId)?.Copy(); }
		public User FindUserByUniqueCode(string uniqueCode) { lock (gate) return ByCode(uniqueCode)?.Copy(); }

		// ---- network ----

		/// <summary>
		/// Listens on 127.0.0.1: requests on port, bundles over HTTP on port + 1. Port 0 picks a free pair (see Port).
		/// </summary>
		public void Start(int port)
		{
			if (tcp != null) throw new InvalidOperationException("the server is already started");
			for (int attempt = 0; ; attempt++)
			{
				var t = new TcpListener(IPAddress.Loopback, port);
				t.Start();
				int p = ((IPEndPoint)t.LocalEndpoint).Port;
				try
				{
					var h = new TcpListener(IPAddress.Loopback, p + 1);
					h.Start();
					tcp = t;
					http = h;
					Port = p;
					break;
				}
				catch (SocketException)
				{
					t.Stop();
					if (port != 0 || attempt >= 20) throw;
				}
			}
			Accept(tcp, ServeRequests, "GameServer TCP");
			Accept(http, ServeHttp, "GameServer HTTP");
			Log("GameServer: listening on 127.0.0.1:" + Port + " (requests) and http://127.0.0.1:" + HttpPort + "/ (level bundles)");
		}

		/// <summary>Stops listening and closes every connection, so that waiting clients fail.</summary>
		public void Stop()
		{
			TcpListener t = tcp, h = http;
			tcp = null;
			http = null;
			t?.Stop();
			h?.Stop();
			lock (connections)
			{
				foreach (TcpClient c in connections) c.Close();
				connections.Clear();
			}
		}

		public void Dispose() { Stop(); }

		void Accept(TcpListener listener, Action<TcpClient> serve, string name)
		{
			var thread = new Thread(() =>
			{
				while (true)
				{
					TcpClient client;
					try { client = listener.AcceptTcpClient(); }
					catch (Exception) { return; } // stopped
					lock (connections) connections.Add(client);
					new Thread(() =>
					{
						try { serve(client); }
						catch (Exception) { } // the peer went away or the server stopped
						finally
						{
							lock (connections) connections.Remove(client);
							client.Close();
						}
					}) { IsBackground = true, Name = name + " connection" }.Start();
				}
			}) { IsBackground = true, Name = name };
			thread.Start();
		}

		void ServeRequests(TcpClient client)
		{
			if (IsRaw(client)) { ServeRaw(client); return; }
			NetworkStream stream = client.GetStream();
			var reader = new StreamReader(stream, utf8);
			var writer = new StreamWriter(stream, utf8) { AutoFlush = true, NewLine = "\n" };
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Trim().Length == 0) continue;
				writer.WriteLine(Handle(line));
			}
		}

		// A minimal HTTP/1.1 GET: one request a connection, then closed.
		void ServeHttp(TcpClient client)
		{
			NetworkStream stream = client.GetStream();
			var reader = new StreamReader(stream, Encoding.ASCII);
			string requestLine = reader.ReadLine();
			if (requestLine == null) return;
			string header;
			while (!string.IsNullOrEmpty(header = reader.ReadLine())) { }
			string[] parts = requestLine.Split(' ');
			string method = parts[0];
			string path = parts.Length > 1 ? parts[1] : "/";
			int status;
			string reason;
			byte[] body;
			if (method != "GET" && method != "HEAD")
			{
				status = 405;
				reason = "Method Not Allowed";
				body = utf8.GetBytes("only GET\n");
			}
			else
			{
				body = GetFile(path);
				status = body != null ? 200 : 404;
				reason = body != null ? "OK" : "Not Found";
				if (body == null) body = utf8.GetBytes("no file " + path + "\n");
			}
			Log("GameServer: HTTP " + method + " " + path + " -> " + status + " (" + body.Length + " bytes)");
			string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
				+ "Content-Type: " + (status == 200 ? "application/octet-stream" : "text/plain; charset=utf-8") + "\r\n"
				+ "Content-Length: " + body.Length + "\r\n"
				+ "Connection: close\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes(head);
			stream.Write(headBytes, 0, headBytes.Length);
			if (method == "GET") stream.Write(body, 0, body.Length);
			stream.Flush();
		}

		/// <summary>
		/// The bytes served at an HTTP path, or null: /levels/&lt;version&gt;/UpdateLevel.assetbundle and
		/// /levels/&lt;version&gt;/UpdateLevelTree.assetbundle, the levels of that version from the seed as a bundle.
		/// </summary>
		public byte[] GetFile(string path)
		{
			int query = path.IndexOfAny(new[] { '?', '#' });
			if (query >= 0) path = path.Substring(0, query);
			string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
			if (parts.Length != 3 || parts[0] != "levels") return null;
			JObject bundle;
			lock (gate)
			{
				if (!Settings.levelVersions.TryGetValue(parts[1], out LevelVersion version) || version == null) return null;
				if (parts[2] == "UpdateLevel.assetbundle") bundle = LevelBundles.Build(version.levels);
				else if (parts[2] == "UpdateLevelTree.assetbundle") bundle = LevelBundles.Build(version.tree);
				else return null;
			}
			return utf8.GetBytes(bundle.ToString(Formatting.None));
		}

		// ---- requests ----

		/// <summary>
		/// Answers one request line {"type":"Request…","request":{…}} with one reply line: {"type":…,"content":…}
		/// or {"error":…}.
		/// </summary>
		public string Handle(string line)
		{
			string type = "?";
			JObject answer;
			try
			{
				JObject message;
				try { message = JObject.Parse(line); }
				catch (JsonException e) { throw new RequestError("bad request line: " + e.Message); }
				type = (string)message["type"] ?? "";
				JObject request = message["request"] as JObject ?? new JObject();
				if (!handlers.TryGetValue(type, out Func<JObject, Reply> handler)) throw new RequestError("unknown request " + type);
				Reply reply;
				lock (gate) reply = handler(request);
				answer = new JObject { ["type"] = reply.type, ["content"] = reply.content };
				Log("GameServer: " + type + " " + Short(request) + " -> " + reply.type + " " + Short(reply.content));
			}
			catch (Exception e)
			{
				string message = e is RequestError ? e.Message : e.GetType().Name + ": " + e.Message;
				answer = new JObject { ["error"] = message };
				Log("GameServer: " + type + " " + Short(line) + " -> error: " + message);
			}
			return answer.ToString(Formatting.None);
		}

		static string Short(object o)
		{
			string s = o is JToken t ? t.ToString(Formatting.None) : Convert.ToString(o);
			return s.Length <= 240 ? s : s.Substring(0, 237) + "...";
		}

		// RequestCheckVersion{build} -> VersionResponse
		Reply CheckVersion(JObject r)
		{
			int build = Int(r, "build");
			string levelVersion = Settings.levelVersion ?? "";
			var content = new JObject
			{
				["needUpdate"] = build < Settings.minBuild,
				["versionInfo"] = new JObject
				{
					["versionName"] = Settings.versionName ?? "",
					["versionCode"] = Math.Max(Settings.minBuild, Settings.latestBuild),
					["versionDesc"] = Settings.versionDesc ?? "",
					["versionValidTime"] = Settings.versionValidTime,
				},
				["levelVersionInfo"] = new JObject
				{
					["levelVersionName"] = levelVersion,
					["levelVersionUrl"] = levelVersion.Length == 0 ? "" : "http://127.0.0.1:" + HttpPort + "/levels/" + Uri.EscapeDataString(levelVersion) + "/",
				},
			};
			return new Reply("VersionResponse", content);
		}

		// RequestNewUser{huId, snsType, snsName, snsIcon, snsAccount, friends, inviters} -> PopUser.
		// An SNS account already bound gives its user; without an SNS account, the user of that huId; else a new user.
		Reply NewUser(JObject r)
		{
			string huId = Str(r, "huId");
			int snsType = Int(r, "snsType");
			string snsAccount = Str(r, "snsAccount");
			bool sns = snsType != 0 && snsAccount.Length > 0;
			User user = sns ? BySns(snsType, snsAccount) : ByHuId(huId);
			if (user == null)
			{
				if (!sns && huId.Length == 0) throw new RequestError("a new user needs a huId or an SNS account");
				user = Create(huId);
				if (sns)
				{
					user.snsType = snsType;
					user.snsAccount = snsAccount;
				}
			}
			else Reach(user, huId, false);
			if (sns) SetSns(user, r);
			return new Reply("PopUser", Json(user));
		}

		// RequestTempUser{sns fields, the temp user's data (nested "popUser" or PopUser's fields)} ->
		// ResponsePopUserWithSettingUnicode. A new user is made from the data, or the data merged into the user of a bound SNS account.
		Reply TempUser(JObject r)
		{
			JObject data = UserData(r);
			string huId = Str(data, "huId");
			if (huId.Length == 0) huId = Str(r, "huId");
			int snsType = Int(r, "snsType");
			string snsAccount = Str(r, "snsAccount");
			bool sns = snsType != 0 && snsAccount.Length > 0;
			User user = sns ? BySns(snsType, snsAccount) : null;
			if (user == null)
			{
				if (!sns && huId.Length == 0) throw new RequestError("a temp user needs a huId or an SNS account");
				user = Create(huId);
				if (data["coin"] != null) user.coin = Int(data, "coin");
				if (sns)
				{
					user.snsType = snsType;
					user.snsAccount = snsAccount;
				}
			}
			else Reach(user, huId, false);
			Merge(user, data);
			if (sns) SetSns(user, r);
			return new Reply("ResponsePopUserWithSettingUnicode", WithSettings(user));
		}

		// RequestBindUser{userId, snsType, snsName, snsIcon, snsAccount, friends, inviters} -> ResponsePopUserWithSettingUnicode
		Reply BindUser(JObject r)
		{
			User user = UserOf(r);
			int snsType = Int(r, "snsType");
			string snsAccount = Str(r, "snsAccount");
			if (snsType == 0 || snsAccount.Length == 0) throw new RequestError("no SNS account to bind");
			User other = BySns(snsType, snsAccount);
			if (other != null && other != user) throw new RequestError("the SNS account is bound to user " + other.userId);
			user.snsType = snsType;
			user.snsAccount = snsAccount;
			SetSns(user, r);
			return new Reply("ResponsePopUserWithSettingUnicode", WithSettings(user));
		}

		// RequestSyncData{userId, the user's data} -> PopUser: the higher progress and scores stay, stamina, diamonds and items are the client's.
		Reply SyncData(JObject r)
		{
			JObject data = UserData(r);
			int userId = r["userId"] != null ? Int(r, "userId") : Int(data, "userId");
			User user = ById(userId);
			if (user == null) throw new RequestError("no user " + userId);
			Merge(user, data);
			return new Reply("PopUser", Json(user));
		}

		// RequestAccountTransfer{uniqueCode, huId} -> PopUser: the user of that code, now reachable by that huId.
		Reply AccountTransfer(JObject r)
		{
			string code = Str(r, "uniqueCode").Trim();
			User user = ByCode(code);
			if (user == null) throw new RequestError("no user with unique code " + code);
			string huId = Str(r, "huId").Trim();
			if (huId.Length > 0)
			{
				Reach(user, huId, true);
				user.huId = huId;
			}
			return new Reply("PopUser", Json(user));
		}

		// RequestFeedback{userId, email, content} -> ResponseSyncBackgroud true
		Reply AddFeedback(JObject r)
		{
			var feedback = new Feedback { userId = Int(r, "userId"), email = Str(r, "email"), content = Str(r, "content"), time = Now() };
			if (feedback.email.Trim().Length == 0 || feedback.content.Length == 0) throw new RequestError("a feedback needs an e-mail and a text");
			feedbacks.Add(feedback);
			Log("GameServer: feedback from user " + feedback.userId + " <" + feedback.email + ">: " + feedback.content);
			return new Reply("ResponseSyncBackgroud", true);
		}

		// RequestMidasInfo{userId, info} -> ResponseSyncBackgroud true
		Reply MidasInfo(JObject r)
		{
			User user = UserOf(r);
			user.midasInfo = r["info"]?.DeepClone();
			return new Reply("ResponseSyncBackgroud", true);
		}

		// RequestGetFriendsNew{userId} -> ResponseGetFriendsNew: the user's friends (see IsFriend), as PopFriendData.
		Reply FriendsNew(JObject r)
		{
			User user = UserOf(r);
			var friends = new JArray();
			foreach (User f in users.Where(u => IsFriend(user, u)))
			{
				friends.Add(new JObject
				{
					["friendUserId"] = f.userId, ["maxLevel"] = f.maxLevel, ["totalStar"] = f.totalStar,
					["snsType"] = f.snsType, ["snsAccount"] = f.snsAccount, ["snsName"] = f.snsName, ["snsIcon"] = f.snsIcon,
				});
			}
			return new Reply("ResponseGetFriendsNew", friends);
		}

		// ---- state ----

		User ById(int userId) { return users.FirstOrDefault(u => u.userId == userId); }
		User ByHuId(string huId)
		{
			if (string.IsNullOrEmpty(huId) || !huIndex.TryGetValue(huId, out int userId)) return null;
			return ById(userId);
		}

		// Makes the user reachable by huId: the first user of a huId keeps it, an account transfer takes it over.
		void Reach(User user, string huId, bool takeOver)
		{
			if (string.IsNullOrEmpty(huId)) return;
			if (!user.huIds.Contains(huId)) user.huIds.Add(huId);
			if (takeOver || !huIndex.ContainsKey(huId)) huIndex[huId] = user.userId;
		}
		User ByCode(string code)
		{
			if (string.IsNullOrEmpty(code)) return null;
			return users.FirstOrDefault(u => string.Equals(u.uniqueCode, code, StringComparison.OrdinalIgnoreCase));
		}
		User BySns(int snsType, string snsAccount) { return users.FirstOrDefault(u => u.snsType == snsType && u.snsAccount == snsAccount); }

		User UserOf(JObject r)
		{
			int userId = Int(r, "userId");
			User user = ById(userId);
			if (user == null) throw new RequestError("no user " + userId);
			return user;
		}

		User Create(string huId)
		{
			User user = Settings.newUser != null ? Settings.newUser.Copy() : new User { stamina = 5 };
			user.userId = nextUserId++;
			user.huId = huId;
			user.huIds = new List<string>();
			user.uniqueCode = NewUniqueCode();
			user.staminaTime = Now();
			user.snsType = 0;
			user.snsAccount = user.snsName = user.snsIcon = "";
			user.scores = new List<Score>();
			users.Add(user);
			Reach(user, huId, false);
			return user;
		}

		string NewUniqueCode()
		{
			while (true)
			{
				var code = new StringBuilder();
				for (int i = 0; i < 8; i++) code.Append(CodeChars[random.Next(CodeChars.Length)]);
				string s = code.ToString();
				if (users.All(u => u.uniqueCode != s)) return s;
			}
		}

		void SetSns(User user, JObject r)
		{
			if (r["snsName"] != null && r["snsName"].Type != JTokenType.Null) user.snsName = Str(r, "snsName");
			if (r["snsIcon"] != null && r["snsIcon"].Type != JTokenType.Null) user.snsIcon = Str(r, "snsIcon");
			if (r["friends"] is JArray friends) user.snsFriends = friends.Select(f => (string)f).Where(f => !string.IsNullOrEmpty(f)).Distinct().ToList();
			if (r["inviters"] is JArray inviters)
				foreach (string i in inviters.Select(x => (string)x).Where(x => !string.IsNullOrEmpty(x)))
					if (!user.inviters.Contains(i)) user.inviters.Add(i);
		}

		// The user's data in a request: a nested "popUser" object, or the request's own PopUser fields.
		static JObject UserData(JObject r) { return r["popUser"] as JObject ?? r; }

		// The client's data onto the server's user: progress and scores only go up; stamina, diamonds, items and
		// the counters the client keeps are taken as they come. Of the queued popRequests the data carries (what the
		// player did), the won levels raise their scores (ApplyEndLevels); the rest are already in those numbers.
		static void Merge(User user, JObject data)
		{
			ApplyEndLevels(user, data);
			user.maxLevel = Math.Max(user.maxLevel, Int(data, "maxLevel"));
			user.totalStar = Math.Max(user.totalStar, Int(data, "totalStar"));
			foreach (JObject s in (data["scores"] as JArray ?? new JArray()).OfType<JObject>())
			{
				int level = Int(s, "level"), score = Int(s, "score");
				if (level <= 0) continue;
				Score mine = user.scores.FirstOrDefault(x => x.level == level);
				if (mine == null) user.scores.Add(new Score { userId = user.userId, level = level, score = score });
				else mine.score = Math.Max(mine.score, score);
			}
			user.scores.Sort((a, b) => a.level.CompareTo(b.level));
			if (data["stamina"] != null && data["stamina"].Type != JTokenType.Null) user.stamina = (double)data["stamina"];
			if (data["staminaTime"] != null) user.staminaTime = Long(data, "staminaTime");
			if (data["unlimitedStamiaTime"] != null) user.unlimitedStamiaTime = Long(data, "unlimitedStamiaTime");
			if (data["diamond"] != null) user.diamond = Int(data, "diamond");
			if (data["items"] is JArray items)
				user.items = items.OfType<JObject>().Select(i => new Item { itemType = Int(i, "itemType"), itemCount = Int(i, "itemCount") }).ToList();
			if (data["savingBox"] != null) user.savingBox = Int(data, "savingBox");
			if (data["extendStamina"] != null) user.extendStamina = Int(data, "extendStamina");
			if (data["lastAdsTime"] != null) user.lastAdsTime = Long(data, "lastAdsTime");
			if (data["adsRemainingToday"] != null) user.adsRemainingToday = Int(data, "adsRemainingToday");
			if (data["timeZone"] != null) user.timeZone = Int(data, "timeZone");
		}

		JObject Json(User user)
		{
			RefillAds(user);
			user.serverTime = Now();
			return JObject.FromObject(user);
		}

		JObject WithSettings(User user)
		{
			return new JObject
			{
				["popUserWithSettings"] = new JObject { ["popUser"] = Json(user) },
				["localUniqueCode"] = user.uniqueCode,
			};
		}

		static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

		static string Str(JObject o, string name)
		{
			JToken t = o[name];
			return t == null || t.Type == JTokenType.Null ? "" : (string)t;
		}
		static int Int(JObject o, string name)
		{
			JToken t = o[name];
			if (t == null || t.Type == JTokenType.Null) return 0;
			try { return (int)t; }
			catch (Exception) { throw new RequestError("field " + name + " is no number: " + t.ToString(Formatting.None)); }
		}
		static long Long(JObject o, string name)
		{
			JToken t = o[name];
			if (t == null || t.Type == JTokenType.Null) return 0;
			try { return (long)t; }
			catch (Exception) { throw new RequestError("field " + name + " is no number: " + t.ToString(Formatting.None)); }
		}
	}
}
