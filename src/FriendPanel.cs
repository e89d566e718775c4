/*
 * Builds the friends leaderboard for the current level. Static fields cache the last queried
 * level, the query time and the last result, so reopening the panel within the window reuses the
 * cached result instead of querying again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FriendPanel : MonoBehaviour
{
	public RectTransform contentTransform;
	public Image image;
	public Text name;
	public Text rank;
	public Text score;
	public GameObject rankBack;
	public GameObject addButton;
	public GameObject myRank;
	
	static long messageTime;
	static int level;
	/// <summary>
	/// Last event args seen by the success handler, replayed when the cache is still fresh.
	/// </summary>
	static System.EventArgs message = null;

	void OnEnable()
	{
        string tempIcon = PopUserManager.main.popUser.snsIcon;
		if(tempIcon != string.Empty)
        {
			SnsSDKMgr.main.LoadImageFrom(PopUserManager.main.popUser.userId, tempIcon, 120, 120, (obj) =>
			{
				if(obj != null && image != null)
				{
					image.sprite = obj;
				}
				});
		}
	
		name.text = RankPanel.getNameInItem(PopUserManager.main.popUser.snsName,PopUserManager.main.popUser.userId);
		rank.text = string.Empty;
		rankBack.SetActive(false);
		score.text = GetMyScore(LevelProfile.main.level).ToString();
		myRank.SetActive(true);
		// Destroy is deferred to the end of the frame, so iterating this array while destroying is
		// fine.
		foreach (ScoreItem child in this.GetComponentsInChildren<ScoreItem>(true) )
		{
			Destroy(child.gameObject);
		}
		// Parks the add button outside the list while rows are rebuilt. Reparenting it to
		// contentTransform later makes it the last child, below all rows.
		addButton.transform.SetParent(rankBack.transform);
		
		long time = ScoreScroll.GetTime();
		// A new query runs when the level changed or more than 60000 units of ScoreScroll.GetTime
		// have passed.
		if(level != LevelProfile.main.level || time - messageTime > 1000 * 60)
		{
			level = LevelProfile.main.level;
			messageTime = time;
			
			SnsSDKMgr.main.QueryFriendsLevelScore(LevelProfile.main.level);
			
			MySocket.main.SocketSuccess += OnGetFriendsScoreSuccess;
		}
		else
		{
			// Subscribes before the direct call because the handler unsubscribes itself.
			MySocket.main.SocketSuccess += OnGetFriendsScoreSuccess;
			OnGetFriendsScoreSuccess(null, message);
		}
		
	}
	
	void OnDisable()
	{
		// Drops a pending subscription if the panel closes before the reply arrives.
		MySocket.main.SocketSuccess -= OnGetFriendsScoreSuccess;
		
	}
	
	void OnGetFriendsScoreSuccess(object sender,System.EventArgs e)
	{
		Debug.Log("OnGetFriendsScoreSuccess " + sender);
		MySocket.main.SocketSuccess -= OnGetFriendsScoreSuccess;
		
		
		message = e;
		// With no friend scores for this level, only the player's own row is built, at index 0,
		// and the scroll is initialised with Init(1,0).
		if(! SnsSDKMgr.friendScore.ContainsKey(LevelProfile.main.level))
		{
			Debug.Log("ContainsKey false");
			PopScoreWithUserInfo psiu = new PopScoreWithUserInfo();
			psiu.userId = PopUserManager.main.popUser.userId;
			psiu.userName = PopUserManager.main.popUser.snsName;
			psiu.userName = RankPanel.getNameInItem(psiu.userName,psiu.userId);
			psiu.score = GetMyScore(LevelProfile.main.level);
			add(0,psiu);
			addButton.transform.SetParent(contentTransform);
			GetComponentInChildren<ScoreScroll>().Init(1,0);
			return ;
		}
		List<PopScoreWithUserInfo> list = SnsSDKMgr.friendScore[LevelProfile.main.level];
		int userId = PopUserManager.main.popUser.userId;
		
		int length = list.Count ;
		int myPosition = -1;
		for(int i = 0;i < length;i ++)
		{
			PopScoreWithUserInfo psiu = list[i];
			// Rewrites userName in place inside the shared friendScore list.
			psiu.userName = RankPanel.getNameInItem(psiu.userName,psiu.userId);
			if(psiu.userId == userId)
			{
				myPosition = i;
				rankBack.SetActive(true);
				add(i,psiu);
			}
			else
			    add2(i,psiu);
		}
		addButton.transform.SetParent(contentTransform);
		// myPosition stays -1 if the player is not in the list. For 3 entries with the player at
		// index 1, this calls Init(3,1).
		GetComponentInChildren<ScoreScroll>().Init(length,myPosition);
	}
	
	/// <summary>
	/// Returns the first stored score for the level, or 0 when the player has none.
	/// </summary>
	int GetMyScore(int level)
	{
		foreach(PopScore ps in PopUserManager.main.popUser.scores)
		{
			if(ps.level == level)
			{
				return ps.score;
			}
		}
		return 0;
	}

	void add(int n,PopScoreWithUserInfo u)
	{
		GameObject go = ContentAssistant.main.GetItem("ScoreMy",true);
		ScoreItem scoreItem = go.GetComponent<ScoreItem>();
		scoreItem.Init(n,u);
		scoreItem.transform.SetParent(contentTransform);
		// Resets the scale because SetParent keeps the world scale, which can change localScale.
		scoreItem.transform.localScale = new Vector3(1,1,1);
	}
	
	void add2(int n,PopScoreWithUserInfo u)
	{
		GameObject go = ContentAssistant.main.GetItem("ScoreOther",true);
		ScoreItem scoreItem = go.GetComponent<ScoreItem>();
		scoreItem.Init(n,u);
		scoreItem.transform.SetParent(contentTransform);
		scoreItem.transform.localScale = new Vector3(1,1,1);
	}
}
