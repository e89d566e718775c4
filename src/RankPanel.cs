// The ranking panel's name helpers: a player without a name shows the user id, and list rows cut long names short.
using UnityEngine;

public class RankPanel : MonoBehaviour
{
	const int itemNameLength = 10;

	public static string getName(string name, int userId)
	{
		return string.IsNullOrEmpty(name) ? userId.ToString() : name;
	}

	public static string getNameInItem(string name, int userId)
	{
		string shown = getName(name, userId);
		return shown.Length > itemNameLength ? shown.Substring(0, itemNameLength) + "..." : shown;
	}
}
