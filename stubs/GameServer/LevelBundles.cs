// Stand-in for the game's server: writes level-update bundles in the format the AssetBundle stand-in reads
// (UTF-8 JSON of one GameObject tree: name, active, components [{type, fields}], children).
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class LevelBundles
	{
		/// <summary>
		/// A root "Levels" with one child a level, each with one "Level" component whose "profile" is the
		/// LevelProfile JSON (its levelReplace names the level it replaces).
		/// </summary>
		public static JObject Build(JArray profiles)
		{
			var children = new JArray();
			foreach (JToken profile in profiles ?? new JArray())
			{
				if (!(profile is JObject p)) continue;
				int number = (int?)p["levelReplace"] ?? (int?)p["level"] ?? children.Count + 1;
				children.Add(Node("Level" + number, new JArray { Component("Level", new JObject { ["profile"] = p.DeepClone() }) }, new JArray()));
			}
			return Node("Levels", new JArray(), children);
		}

		static JObject Node(string name, JArray components, JArray children)
		{
			return new JObject { ["name"] = name, ["active"] = true, ["components"] = components, ["children"] = children };
		}

		static JObject Component(string type, JObject fields)
		{
			return new JObject { ["type"] = type, ["fields"] = fields };
		}
	}
}
