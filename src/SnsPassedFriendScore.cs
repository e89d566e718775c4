/*
 * When enabled, reads the current page parameter as a friend's score record and fills a comparison
 * view. It shows the friend's name and avatar, both scores for that level, each side's rank in
 * SnsSDKMgr's friend score list, and a localized message with the level and friend name. A
 * parameter of another type leaves everything unchanged.
 */
using UnityEngine;

public class SnsPassedFriendScore : MonoBehaviour {

	public SnsPlayerInfo player;
	public SnsUserInfo friend;
	public UnityEngine.UI.Text friendNameText;
	public UnityEngine.UI.Text playerScoreText;
	public UnityEngine.UI.Text friendScoreText;
	public UnityEngine.UI.Text playerRankText;
	public UnityEngine.UI.Text friendRankText;
	public UnityEngine.UI.Text passedText;

	void OnEnable () {
		PopScoreWithUserInfo info = UIAssistant.main.GetCurrentPageParam() as PopScoreWithUserInfo;
		int playerId = PopUserManager.main.popUser.userId;

		if (info != null) {
			int level = info.level;

			friend.userId = info.userId;
			friend.snsName = RankPanel.getName(info.userName, info.userId);
			friend.playerImageUrl = info.userIcon;
			friendNameText.text = friend.snsName;
			SnsPlayerInfo.InitAll();
			SnsUserImage.RefreshAll();

			playerScoreText.text = ProfileAssistant.main.local_profile.GetScore(level).ToString();
			friendScoreText.text = info.score.ToString();
			if (SnsSDKMgr.friendScore.ContainsKey(level)) {
				int playerIndex = SnsSDKMgr.friendScore[level].FindIndex(delegate (PopScoreWithUserInfo obj) {
					return obj.userId == playerId;
				});

				int friendIndex = SnsSDKMgr.friendScore[level].FindIndex(delegate (PopScoreWithUserInfo obj) {
					return obj.userId == friend.userId;
				});

				// Rank is list position plus one, e.g. index 0 shows 1; a user missing from the
				// list gives index -1 and shows 0. If the level has no list, both rank texts keep
				// their previous values.
				playerRankText.text = (playerIndex + 1).ToString();
				friendRankText.text = (friendIndex + 1).ToString();
			}

			string tmp = I2.Loc.ScriptLocalization.Get("FaceBook_FriendBeatenText1");
			tmp = string.Format(tmp, level.ToString(), friend.snsName);
			passedText.text = tmp;
		}
	}
}
