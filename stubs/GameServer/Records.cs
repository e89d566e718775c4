// Stand-in for the game's server: the records it keeps, with the JSON field names of the game's own classes (PopUser, PopItem, PopScore…).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>One kind of item a user holds (the game's PopItem).</summary>
	public class Item
	{
		public int itemType;
		public int itemCount;
	}

	/// <summary>A user's best score of a level (the game's PopScore).</summary>
	public class Score
	{
		public int userId;
		public int level;
		public int score;
	}

	/// <summary>
	/// A player kept by the server. The public fields are the game's PopUser, as its JSON; the [JsonIgnore]
	/// ones are what only the server keeps.
	/// </summary>
	public class User
	{
		public int userId;
		public double stamina;
		public long staminaTime;
		public long unlimitedStamiaTime;
		public int coin;
		public int diamond;
		public int gameId;
		public string huId;
		public string uniqueCode;
		public long lastPopEventTime;
		public long nextWheelTime;
		public int timeZone;
		public int maxGroupMailId;
		public int maxCheckInId;
		public long nextCheckInTime;
		public long serverTime;
		public long lastAdsTime;
		public int adsRemainingToday;
		public int extendStamina;
		public int savingBox;
		public int totalStar;
		public string snsAccount;
		public int staminaToSend;
		public int snsType;
		public string snsName;
		public string snsIcon;
		public int maxLevel;
		public List<Item> items = new List<Item>();
		public List<Score> scores = new List<Score>();

		/// <summary>Every platform account id (huId) that reaches this user: the one it was made with and those of account transfers.</summary>
		[JsonIgnore] public List<string> huIds = new List<string>();
		/// <summary>The SNS ids of the user's friends and of those who invited it, as its sign-ins sent them.</summary>
		[JsonIgnore] public List<string> snsFriends = new List<string>();
		[JsonIgnore] public List<string> inviters = new List<string>();
		/// <summary>The YSDK (Midas) pay account of RequestMidasInfo, as it came.</summary>
		[JsonIgnore] public JToken midasInfo;

		public User Copy()
		{
			User copy = (User)MemberwiseClone();
			copy.items = items.Select(i => new Item { itemType = i.itemType, itemCount = i.itemCount }).ToList();
			copy.scores = scores.Select(s => new Score { userId = s.userId, level = s.level, score = s.score }).ToList();
			copy.huIds = new List<string>(huIds);
			copy.snsFriends = new List<string>(snsFriends);
			copy.inviters = new List<string>(inviters);
			copy.midasInfo = midasInfo?.DeepClone();
			return copy;
		}
	}

	/// <summary>A player's feedback (RequestFeedback), with the server time it came in.</summary>
	public class Feedback
	{
		public int userId;
		public string email;
		public string content;
		public long time;
	}

	/// <summary>The levels of one level version: each a LevelProfile as JSON (its levelReplace is the level it replaces).</summary>
	public class LevelVersion
	{
		public JArray levels = new JArray();
		public JArray tree = new JArray();
	}

	/// <summary>
	/// The server's settings, read from the top of the seed file. Tests may change them while the server runs.
	/// </summary>
	public class Settings
	{
		/// <summary>Builds below this get needUpdate.</summary>
		public int minBuild = 1;
		/// <summary>The newest build the server knows (versionInfo.versionCode is the greater of this and minBuild).</summary>
		public int latestBuild = 1;
		public string versionName = "";
		public string versionDesc = "";
		public long versionValidTime;
		/// <summary>The level version the clients should have; empty for none.</summary>
		public string levelVersion = "";
		public Dictionary<string, LevelVersion> levelVersions = new Dictionary<string, LevelVersion>();
		/// <summary>What a new user starts with (stamina, coin, diamond, items).</summary>
		public User newUser = new User { stamina = 5 };
		/// <summary>What diamonds buy: "stamina", "continue" and items by their type's number.</summary>
		public Dictionary<string, Good> store = new Dictionary<string, Good>();
		/// <summary>The diamonds of each pack (iap) bought with money.</summary>
		public Dictionary<string, int> iaps = new Dictionary<string, int>();
	}
}
