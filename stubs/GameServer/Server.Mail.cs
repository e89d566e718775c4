// Stand-in for the game's server: the mailbox and the timed events. A seed mail with a userId is that user's; one
// without is a group mail that every user gets once (PopUser.maxGroupMailId keeps the last one given). Claiming a gift
// grants its items ("type:count,…") to the user and removes the mail.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		readonly Dictionary<int, List<JObject>> mailboxes = new Dictionary<int, List<JObject>>();
		int nextMailId = 1;

		/// <summary>Copies of the mails the user holds now.</summary>
		public JObject[] MailsOf(int userId) { lock (gate) return Mailbox(ById(userId)).Select(m => (JObject)m.DeepClone()).ToArray(); }

		// RequestMailGetAll{userId, language} -> PopMails
		Reply MailGetAll(JObject r)
		{
			return new Reply("PopMails", new JObject { ["content"] = new JArray(Mailbox(UserOf(r))) });
		}

		// RequestMailGetGift{userId, mailId} -> PopUser
		Reply MailGetGift(JObject r)
		{
			User user = UserOf(r);
			List<JObject> box = Mailbox(user);
			JObject mail = box.Find(m => Int(m, "id") == Int(r, "mailId"));
			if (mail == null) throw new RequestError("user " + user.userId + " has no mail " + Int(r, "mailId"));
			Claim(user, mail);
			box.Remove(mail);
			return new Reply("PopUser", Json(user));
		}

		// RequestMailGetAllGift{userId} -> PopUser
		Reply MailGetAllGift(JObject r)
		{
			User user = UserOf(r);
			List<JObject> box = Mailbox(user);
			foreach (JObject mail in box) Claim(user, mail);
			box.Clear();
			return new Reply("PopUser", Json(user));
		}

		// RequestEventGetAll{userId} -> PopEvents: the events and purchase rewards of the settings, each ending its
		// "hours" after now.
		Reply EventGetAll(JObject r)
		{
			UserOf(r);
			var events = new JArray(Settings.events.Select(e => Ending((JObject)e, "data")));
			var rewards = new JArray(Settings.purchaseRewards.Select(p => Ending((JObject)p, null)));
			return new Reply("PopEvents", new JObject { ["events"] = events, ["purchaseRewards"] = rewards });
		}

		JObject Ending(JObject template, string holder)
		{
			JObject copy = (JObject)template.DeepClone();
			JObject timed = holder == null ? copy : (JObject)copy[holder];
			timed["endTime"] = Now() + (long)((double)copy["hours"] * 3600000);
			return copy;
		}

		List<JObject> Mailbox(User user)
		{
			if (!mailboxes.TryGetValue(user.userId, out List<JObject> box))
			{
				mailboxes[user.userId] = box = new List<JObject>();
				box.AddRange(mails.OfType<JObject>().Where(m => Int(m, "userId") == user.userId).Select(m => Copy(user, m)));
			}
			foreach (JObject m in mails.OfType<JObject>().Where(m => Int(m, "userId") == 0 && Int(m, "id") > user.maxGroupMailId).ToList())
			{
				box.Add(Copy(user, m));
				user.maxGroupMailId = Int(m, "id");
			}
			return box;
		}

		JObject Copy(User user, JObject seed)
		{
			JObject mail = (JObject)seed.DeepClone();
			mail["id"] = nextMailId++;
			mail["userId"] = user.userId;
			mail["sendTime"] = Now();
			return mail;
		}

		// Lives (type 2) go to the stamina, the rest as the wheel's prizes do.
		void Claim(User user, JObject mail)
		{
			foreach (string[] pair in Str(mail, "gift").Split(',').Select(p => p.Split(':')).Where(p => p.Length == 2))
			{
				int type = int.Parse(pair[0]), count = int.Parse(pair[1]);
				if (type == 2) user.stamina += count;
				else Grant(user, new JObject { ["itemType"] = type, ["itemCount"] = count });
			}
		}
	}
}
