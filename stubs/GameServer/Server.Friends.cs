// Stand-in for the game's server: friends and friend requests, lives sent to friends, level rankings and the chat.
// Friends are the players among a user's SNS friends and those of accepted requests; seeded requests and chat lines come from the seed.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>A friend request waiting in the receiver's messages (the game's PopMail).</summary>
	public class FriendRequest
	{
		public int id;
		public int from;
		public int to;
		public long time;
	}

	/// <summary>A line of the chat (the game's ChatMessage).</summary>
	public class Chat
	{
		public int id;
		public int userId;
		public string content;
		public long time;
	}

	public partial class Server
	{
		// Friendships as (smaller id, larger id).
		readonly HashSet<(int, int)> friendships = new HashSet<(int, int)>();
		readonly List<FriendRequest> friendRequests = new List<FriendRequest>();
		readonly List<Chat> chats = new List<Chat>();
		// The last chat line each user has fetched.
		readonly Dictionary<int, int> chatRead = new Dictionary<int, int>();
		// Lives sent, by (sender, friend): when last and how many.
		readonly Dictionary<(int, int), (long time, int count)> livesSent = new Dictionary<(int, int), (long, int)>();
		int nextRequestId = 1;

		/// <summary>Copies of the friend requests waiting, oldest first.</summary>
		public FriendRequest[] FriendRequests
		{
			get { lock (gate) return friendRequests.Select(q => new FriendRequest { id = q.id, from = q.from, to = q.to, time = q.time }).ToArray(); }
		}
		public bool AreFriends(int a, int b) { lock (gate) return IsFriend(ById(a), ById(b)); }

		void LoadFriends(JObject seed)
		{
			foreach (JObject q in (seed["friendRequests"] as JArray ?? new JArray()).OfType<JObject>())
				friendRequests.Add(new FriendRequest { id = nextRequestId++, from = Int(q, "from"), to = Int(q, "to"), time = Now() });
			foreach (JObject c in (seed["chat"] as JArray ?? new JArray()).OfType<JObject>())
				chats.Add(new Chat { id = chats.Count + 1, userId = Int(c, "userId"), content = Str(c, "content"), time = Now() });
		}

		static (int, int) Pair(int a, int b) { return (Math.Min(a, b), Math.Max(a, b)); }

		bool IsFriend(User user, User other)
		{
			if (user == null || other == null || user == other) return false;
			return !string.IsNullOrEmpty(other.snsAccount) && user.snsFriends.Contains(other.snsAccount) || friendships.Contains(Pair(user.userId, other.userId));
		}

		static JObject ScoreRow(User u, Score s)
		{
			return new JObject { ["userId"] = u.userId, ["level"] = s.level, ["score"] = s.score, ["userName"] = u.snsName, ["userIcon"] = u.snsIcon };
		}

		IEnumerable<JObject> Scores(IEnumerable<User> players, int level)
		{
			return from u in players from s in u.scores where s.level == level orderby s.score descending select ScoreRow(u, s);
		}

		static JObject Other(User u)
		{
			return new JObject { ["userid"] = u.userId, ["maxLevel"] = u.maxLevel, ["totalStar"] = u.totalStar, ["name"] = u.snsName, ["icon"] = u.snsIcon };
		}

		static JObject Content(JToken content) { return new JObject { ["content"] = content }; }

		// The queued end-level requests of a sync (reqType 5): a level won raises the user's score on it.
		static void ApplyEndLevels(User user, JObject data)
		{
			foreach (JObject q in (data["popRequests"] as JArray ?? new JArray()).OfType<JObject>())
			{
				int level = Int(q, "level"), score = Int(q, "score");
				if (Int(q, "reqType") != 5 || q["success"]?.Type != JTokenType.Boolean || !(bool)q["success"] || level <= 0) continue;
				Score mine = user.scores.FirstOrDefault(x => x.level == level);
				if (mine == null) user.scores.Add(new Score { userId = user.userId, level = level, score = score });
				else mine.score = Math.Max(mine.score, score);
			}
		}

		// RequestUnbindSNS{uniqueCode, userId} -> PopUser: the user without its SNS account (nor its SNS friends).
		Reply UnbindSns(JObject r)
		{
			User user = UserOf(r);
			user.snsType = 0;
			user.snsAccount = user.snsName = user.snsIcon = "";
			user.snsFriends.Clear();
			return new Reply("PopUser", Json(user));
		}

		// RequestGetFriendsLevelScore{userId, level} -> ResponsePopGetFriendsLevelScore: the friends' scores on the level, best first.
		Reply FriendsLevelScore(JObject r)
		{
			User user = UserOf(r);
			return new Reply("ResponsePopGetFriendsLevelScore", new JArray(Scores(users.Where(u => IsFriend(user, u)), Int(r, "level"))));
		}

		// RequestGetGlobalLevelScore{level, start, count} -> PopWorldScore: a page of every player's scores on the level, best first.
		Reply GlobalLevelScore(JObject r)
		{
			return new Reply("PopWorldScore", Content(new JArray(Scores(users, Int(r, "level")).Skip(Int(r, "start")).Take(Int(r, "count")))));
		}

		// RequestSendLifeToFriends{userId, friends} -> ResponsePopUserWithFriends: each friend among them gets a life.
		Reply SendLives(JObject r)
		{
			User user = UserOf(r);
			foreach (User f in (r["friends"] as JArray ?? new JArray()).Select(id => ById((int)id)).Where(f => IsFriend(user, f)).Distinct())
			{
				f.stamina += 1;
				livesSent.TryGetValue((user.userId, f.userId), out var sent);
				livesSent[(user.userId, f.userId)] = (Now(), sent.count + 1);
			}
			var friends = new JArray();
			foreach (User f in users.Where(u => IsFriend(user, u)))
			{
				livesSent.TryGetValue((user.userId, f.userId), out var sent);
				livesSent.TryGetValue((f.userId, user.userId), out var received);
				friends.Add(new JObject
				{
					["userId"] = user.userId, ["friendUserId"] = f.userId, ["staminaSentTime"] = sent.time,
					["staminaReceived"] = received.count, ["friendLevel"] = f.maxLevel, ["friendSns"] = f.snsAccount,
				});
			}
			return new Reply("ResponsePopUserWithFriends", new JObject { ["user"] = Json(user), ["friends"] = friends });
		}

		// RequestGetNearby{userId} -> PopOtherUsers: up to ten players who are not yet friends, the nearest in level first.
		Reply Nearby(JObject r)
		{
			User user = UserOf(r);
			var near = users.Where(u => u != user && !IsFriend(user, u)).OrderBy(u => Math.Abs(u.maxLevel - user.maxLevel)).Take(10);
			return new Reply("PopOtherUsers", Content(new JArray(near.Select(Other))));
		}

		// RequestFindUser{findUserId} -> PopOtherUserData
		Reply FindPlayer(JObject r)
		{
			User user = ById(Int(r, "findUserId"));
			if (user == null) throw new RequestError("no user " + Int(r, "findUserId"));
			return new Reply("PopOtherUserData", Content(Other(user)));
		}

		// RequestAddNearby / RequestAddSnsFriends{userId, friendUserId} -> ResponseSyncBackgroud true: a request in the other's messages.
		Reply AddFriend(JObject r)
		{
			User user = UserOf(r);
			User other = ById(Int(r, "friendUserId"));
			if (other == null) throw new RequestError("no user " + Int(r, "friendUserId"));
			if (other == user) throw new RequestError("a player cannot add oneself");
			if (IsFriend(user, other)) throw new RequestError("already friends");
			if (!friendRequests.Any(q => q.from == user.userId && q.to == other.userId))
				friendRequests.Add(new FriendRequest { id = nextRequestId++, from = user.userId, to = other.userId, time = Now() });
			return new Reply("ResponseSyncBackgroud", true);
		}

		// RequestGetMessage{userId} -> PopMails: the friend requests to the user, as mails from their senders.
		Reply FriendMessages(JObject r)
		{
			User user = UserOf(r);
			var mails = new JArray();
			foreach (FriendRequest q in friendRequests.Where(q => q.to == user.userId))
			{
				User from = ById(q.from);
				mails.Add(new JObject
				{
					["id"] = q.id, ["userId"] = q.to, ["senderId"] = q.from, ["title"] = "FriendRequest", ["content"] = "",
					["gift"] = "", ["sendTime"] = q.time, ["senderName"] = from?.snsName ?? "", ["senderIcon"] = from?.snsIcon ?? "",
				});
			}
			return new Reply("PopMails", Content(mails));
		}

		// The user's friend request of RequestAcceptFriend / RequestDeclineFriend{userId, mailId}, taken out of its
		// messages; null when it was answered before (answering again changes nothing).
		FriendRequest TakeRequest(JObject r)
		{
			User user = UserOf(r);
			int id = Int(r, "mailId");
			if (id <= 0 || id >= nextRequestId) throw new RequestError("no friend request " + id);
			FriendRequest q = friendRequests.FirstOrDefault(x => x.id == id && x.to == user.userId);
			friendRequests.Remove(q);
			return q;
		}

		// RequestAcceptFriend -> ResponseSyncBackgroud true: the two are friends.
		Reply AcceptFriend(JObject r)
		{
			FriendRequest q = TakeRequest(r);
			if (q != null && ById(q.from) != null) friendships.Add(Pair(q.from, q.to));
			return new Reply("ResponseSyncBackgroud", true);
		}

		// RequestDeclineFriend -> ResponseSyncBackgroud true
		Reply DeclineFriend(JObject r)
		{
			TakeRequest(r);
			return new Reply("ResponseSyncBackgroud", true);
		}

		// RequestMessageGetAll{userId} / RequestMessageGetNew{userId} -> PopMsg: every chat line, or those the user has not fetched.
		Reply ChatLines(JObject r, bool all)
		{
			User user = UserOf(r);
			chatRead.TryGetValue(user.userId, out int read);
			var lines = chats.Where(c => all || c.id > read).Select(c => new JObject
			{
				["id"] = c.id, ["userId"] = c.userId, ["content"] = c.content, ["time"] = c.time, ["messageType"] = 0, ["state"] = 0,
			});
			chatRead[user.userId] = chats.Count;
			return new Reply("PopMsg", Content(new JArray(lines)));
		}

		// RequestMessageSend{userId, message} -> ResponseSyncBackgroud true
		Reply SendChat(JObject r)
		{
			User user = UserOf(r);
			string message = Str(r, "message").Trim();
			if (message.Length == 0) throw new RequestError("an empty chat message");
			chats.Add(new Chat { id = chats.Count + 1, userId = user.userId, content = message, time = Now() });
			return new Reply("ResponseSyncBackgroud", true);
		}
	}
}
