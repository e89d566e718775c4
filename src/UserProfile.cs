// The player's local profile: level reached, guide, account ids, lives times, best scores and item counts by name.
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the player's progress as public fields with defaults: level 1, empty ids, and
/// next_live_time set to the moment of creation. The indexer and GetScore read a missing key as 0,
/// and SetScore only ever raises a level's best score.
/// </summary>
public class UserProfile
{
	public int current_level = 1;
	public int guide_level;
	public string unique_Code = string.Empty;
	public string snsId = string.Empty;
	public int snsType;
	public DateTime next_live_time = DateTime.Now;
	public DateTime localUnlimitedLiveStartTime;
	public DateTime localUnlimitedLiveEndTime;
	public Dictionary<int, int> score = new Dictionary<int, int>();
	public Dictionary<string, int> inventory = new Dictionary<string, int>();

	public int this[string item]
	{
		get
		{
			int count;
			if (inventory.TryGetValue(item, out count))
			{
				return count;
			}
			return 0;
		}
		set
		{
			// The value is stored as given, so a count set to 0 keeps its key.
			inventory[item] = value;
		}
	}

	public int GetScore(int level)
	{
		int value;
		if (score.TryGetValue(level, out value))
		{
			return value;
		}
		return 0;
	}

	public void SetScore(int level, int value)
	{
		// A lower or equal score is ignored: with a best of 500, 400 keeps 500 and 600 replaces
		// it. A level with no score reads as 0, so any positive value is stored the first time.
		if (value > GetScore(level))
		{
			score[level] = value;
		}
	}
}
