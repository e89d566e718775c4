// The friends' markers on the house map, one a friend, standing at the level button of the friend's level with the friend's name.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Markers are keyed by user id, and friends and levels stay in step: AddFriend writes both
/// dictionaries and RemoveFriend and Clear drop from both.
/// </summary>
public class FriendsMap : MonoBehaviour
{
	public HouseMapPlayerPath path;
	public FriendPlayer friendTemplate;

	Dictionary<int, FriendPlayer> friends = new Dictionary<int, FriendPlayer>();
	Dictionary<int, int> levels = new Dictionary<int, int>();

	public void AddFriend(int userId, int level)
	{
		// A level with no button on the path gets no marker and no record, so GetFriendLevel then
		// returns -1 for that friend.
		Transform button = path.GetLevelButton(level);
		if (button == null)
			return;
		FriendPlayer friend = Instantiate(friendTemplate);
		friend.transform.SetParent(transform, false);
		friend.transform.position = button.position;
		if (friend.info != null)
		{
			friend.info.userId = userId;
			PopFriendData data;
			// A friend missing from SnsSDKMgr.friends keeps the template's info apart from userId,
			// so the label shows the template's snsName.
			if (SnsSDKMgr.friends.TryGetValue(userId, out data))
			{
				friend.info.snsId = data.snsAccount;
				friend.info.snsName = RankPanel.getName(data.snsName, userId);
				friend.info.playerImageUrl = data.snsIcon;
			}
			Text label = friend.GetComponentInChildren<Text>(true);
			if (label != null)
				label.text = friend.info.snsName;
		}
		friends[userId] = friend;
		levels[userId] = level;
		SnsUserImage.RefreshAll();
	}

	public GameObject GetFriend(int userId)
	{
		FriendPlayer friend;
		return friends.TryGetValue(userId, out friend) ? friend.gameObject : null;
	}

	public int GetFriendLevel(int userId)
	{
		int level;
		return levels.TryGetValue(userId, out level) ? level : -1;
	}

	public void RemoveFriend(int userId)
	{
		// Removing an id that was never added does nothing: GetFriend returns null and
		// Dictionary.Remove ignores a missing key.
		GameObject friend = GetFriend(userId);
		if (friend != null)
			Destroy(friend);
		friends.Remove(userId);
		levels.Remove(userId);
	}

	public void Clear()
	{
		foreach (FriendPlayer friend in friends.Values)
		{
			// The Unity null check skips markers already destroyed elsewhere.
			if (friend != null)
				Destroy(friend.gameObject);
		}
		friends.Clear();
		levels.Clear();
	}
}
