/*
 * When enabled, takes the first friend recorded in SnsSDKMgr for the map's current level and shows
 * that friend's name on friendObj and in a localized sentence. It then refreshes all player info
 * and avatars.
 */
using UnityEngine;

public class SnsFriendPassed : MonoBehaviour {
	public SnsUserInfo playerObj;
	public SnsUserInfo friendObj;
	public UnityEngine.UI.Text text;

	void OnEnable () {
		int level = LevelMap.main.currentLevel;
		if (SnsSDKMgr.friendsLevel.ContainsKey(level)) {
			System.Collections.Generic.List<int> levelfriend = SnsSDKMgr.friendsLevel[level];
			if (levelfriend.Count > 0) {
				// Only the first entry is used; an empty list leaves the text and friend unchanged
				// and skips the refresh.
				int friendUserId = levelfriend[0];
				if (SnsSDKMgr.friends.ContainsKey(friendUserId)) {
					PopFriendData friend = SnsSDKMgr.friends[friendUserId];
					SnsUserInfo obj = friendObj.GetComponent<SnsUserInfo>();
					if (obj != null) {
						obj.userId = friend.friendUserId;

                        obj.snsName = RankPanel.getName(friend.snsName, friend.friendUserId);
						string tmp = I2.Loc.ScriptLocalization.Get("FaceBook_passedText1");
						tmp = string.Format(tmp, obj.snsName);
						text.text = tmp;
					}
				}
				SnsPlayerInfo.InitAll();
				SnsUserImage.RefreshAll();
			}
		}
	}
}
