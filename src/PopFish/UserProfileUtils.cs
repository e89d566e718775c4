// Reads and writes the local profile in PlayerPrefs, one key a field.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PopFish
{
	public static class UserProfileUtils
	{
		public static UserProfile ReadProfileFromDevice()
		{
			UserProfile profile = new UserProfile();
			// Profile_current_level marks that a profile was ever written; without it no other key
			// is read and a new UserProfile comes back with its defaults.
			if (!PlayerPrefs.HasKey("Profile_current_level"))
			{
				return profile;
			}
			profile.current_level = PlayerPrefs.GetInt("Profile_current_level");
			profile.guide_level = PlayerPrefs.GetInt("Profile_guide_level");
			profile.unique_Code = PlayerPrefs.GetString("Profile_unique_Code");
			profile.snsId = PlayerPrefs.GetString("Profile_snsId");
			profile.snsType = PlayerPrefs.GetInt("Profile_snsType");
			// Times were stored as DateTime.ToBinary text, which keeps the DateTime's Kind, and
			// ReadTime turns them back with FromBinary.
			profile.next_live_time = ReadTime("Profile_next_live_time");
			profile.localUnlimitedLiveStartTime = ReadTime("Profile_localUnlimitedLiveStartTime");
			profile.localUnlimitedLiveEndTime = ReadTime("Profile_localUnlimitedLiveEndTime");
			foreach (KeyValuePair<string, int> pair in ReadCounts("Profile_score"))
			{
				// Score keys are level numbers stored as text; int.Parse throws on a key that is
				// not a number.
				profile.score[int.Parse(pair.Key)] = pair.Value;
			}
			foreach (KeyValuePair<string, int> pair in ReadCounts("Profile_inventory"))
			{
				profile.inventory[pair.Key] = pair.Value;
			}
			return profile;
		}

		public static void WriteProfileOnDevice(UserProfile profile)
		{
			PlayerPrefs.SetInt("Profile_current_level", profile.current_level);
			PlayerPrefs.SetInt("Profile_guide_level", profile.guide_level);
			PlayerPrefs.SetString("Profile_unique_Code", profile.unique_Code);
			PlayerPrefs.SetString("Profile_snsId", profile.snsId);
			PlayerPrefs.SetInt("Profile_snsType", profile.snsType);
			PlayerPrefs.SetString("Profile_next_live_time", profile.next_live_time.ToBinary().ToString());
			PlayerPrefs.SetString("Profile_localUnlimitedLiveStartTime", profile.localUnlimitedLiveStartTime.ToBinary().ToString());
			PlayerPrefs.SetString("Profile_localUnlimitedLiveEndTime", profile.localUnlimitedLiveEndTime.ToBinary().ToString());
			List<string> scores = new List<string>();
			foreach (KeyValuePair<int, int> pair in profile.score)
			{
				scores.Add(pair.Key + ":" + pair.Value);
			}
			// Each pair is written as "key:value" and the pairs are joined by commas, so scores
			// {3:1500, 7:900} give "3:1500,7:900"; an empty dictionary writes an empty string.
			PlayerPrefs.SetString("Profile_score", string.Join(",", scores.ToArray()));
			List<string> items = new List<string>();
			foreach (KeyValuePair<string, int> pair in profile.inventory)
			{
				items.Add(pair.Key + ":" + pair.Value);
			}
			PlayerPrefs.SetString("Profile_inventory", string.Join(",", items.ToArray()));
			PlayerPrefs.Save();
		}

		static DateTime ReadTime(string key)
		{
			long binary;
			if (long.TryParse(PlayerPrefs.GetString(key), out binary))
			{
				return DateTime.FromBinary(binary);
			}
			// A missing or unreadable time reads as the current local time.
			return DateTime.Now;
		}

		static Dictionary<string, int> ReadCounts(string key)
		{
			Dictionary<string, int> counts = new Dictionary<string, int>();
			foreach (string entry in PlayerPrefs.GetString(key).Split(','))
			{
				// The split is at the last colon, so "a:b:4" gives key "a:b" and count 4; an entry
				// with no colon or a leading colon is skipped, so an empty string gives no counts.
				int colon = entry.LastIndexOf(':');
				if (colon > 0)
				{
					counts[entry.Substring(0, colon)] = int.Parse(entry.Substring(colon + 1));
				}
			}
			return counts;
		}
	}
}
