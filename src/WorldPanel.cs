/*
 * Shows the world leaderboard for the current level with the player's own row marked. On enable it
 * fills the player's header, clears old ScoreItem rows and requests the top 20 scores, or reuses
 * the cached reply in the static message when it is for the same level and recent. The reply is
 * sorted by score, the player is put in if absent, and one row is added per entry, with
 * ScoreScroll told the player's index.
 */
using UnityEngine;
using PopFish;
using UnityEngine.UI;
using System;

public class WorldPanel : MonoBehaviour {

	public RectTransform contentTransform;
	public Image image;
	public Text name;
	public Text rank;
	public Text score;
	public GameObject rankBack;
	public GameObject myRank;

	/// <summary>
	/// This is shared by all instances as a cache of the last reply, and messageTime holds when it
	/// was requested.
	/// </summary>
	static EventArgs message = null;

	void OnEnable()
	{
		string snsIcon = PopUserManager.main.popUser.snsIcon;
		// No avatar is loaded when the icon string is empty, and the callback ignores a null
		// sprite or a missing image.
		if (snsIcon != string.Empty)
		{
			SnsSDKMgr.main.LoadImageFrom(PopUserManager.main.popUser.userId, snsIcon,120,120, delegate(Sprite obj) {
				
				if (obj != null && image != null)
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

		// Passing true also finds inactive rows, so every old row is destroyed before the new ones
		// are added.
		ScoreItem[] items = GetComponentsInChildren<ScoreItem>(true);
		foreach (ScoreItem item in items) {
			Destroy(item.gameObject);
		}
		SendGetWorldRankRequest();
	}

	void OnDisable()
	{
		MySocket.main.SocketSuccess -= OnGetWorldRankSuccess;
		MySocket.main.SocketFailed -= OnGetWorldRankFail;
	}

	static long messageTime;

	int GetMyScore(int level)
	{
		foreach (PopScore s in PopUserManager.main.popUser.scores) {
			if (s.level == level)
				return s.score;
		}
		return 0;
	}
	void add(int n, PopScoreWithUserInfo u)
	{
		GameObject obj = ContentAssistant.main.GetItem("ScoreMy",true);
		ScoreItem item = obj.GetComponent<ScoreItem>();
		item.Init(n, u);
		item.transform.SetParent(contentTransform);
		item.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
	}
	void add2(int n, PopScoreWithUserInfo u)
	{
		GameObject obj = ContentAssistant.main.GetItem("ScoreOther",true);
		ScoreItem item = obj.GetComponent<ScoreItem>();
		item.Init(n, u);
		item.transform.SetParent(contentTransform);
		item.transform.localScale = new Vector3(1.0f,1.0f,1.0f);

	}
	void SendGetWorldRankRequest()
	{
		long nowTime = ScoreScroll.GetTime();

		int level = 0;
		PopWorldScore w = message as PopWorldScore;

		if ( w != null && w.content.Count > 0){
			level = w.content[0].level;
		}

		// A new request goes out when the cached reply is for another level or is more than
		// 1000*60 of GetTime's units old; a missing or empty cache counts as level 0.
		if (level != LevelProfile.main.level || nowTime - messageTime > 1000 * 60){
			messageTime = nowTime;

			int userId = PopUserManager.main.popUser.userId;
			
			MySocket.main.SocketSuccess += OnGetWorldRankSuccess;
			MySocket.main.SocketFailed += OnGetWorldRankFail;
			
			Request request = new RequestGetGlobalLevelScore(LevelProfile.main.level,0,20);

			
			MySocket.main.Send(request);

		} else {
			MySocket.main.SocketSuccess += OnGetWorldRankSuccess;
			MySocket.main.SocketFailed += OnGetWorldRankFail;
			// The cached reply is replayed through the same handler, which removes the two
			// handlers just added.
			OnGetWorldRankSuccess(null,message);
		}

	}
	
	void OnGetWorldRankSuccess(object sender, System.EventArgs e)
	{


		Debug.Log("OnGetWorldRankSuccess");

		MySocket.main.SocketSuccess -= OnGetWorldRankSuccess;
		MySocket.main.SocketFailed -= OnGetWorldRankFail;


		message = e;
		
		PopWorldScore w = e as PopWorldScore;
		
		if (w != null)
		{
			int size = w.content.Count;
			int my = 0;
			for (my = 0; my < size; my++)
			{
				// Names are rewritten in place on the cached reply, so a replayed reply passes
				// through getNameInItem again.
				w.content[my].userName  = RankPanel.getNameInItem(w.content[my].userName,w.content[my].userId);
			}
			w.content.Sort(Compare);

			bool hasMySelf = false;
			for (my = 0; my < size; my++)
			{
				if (w.content[my].userId == PopUserManager.main.popUser.userId)
				{
					hasMySelf = true;
					break;
				}
			}
			
			// When the player is missing, their row is added, the list is sorted again, and the
			// last row is dropped to keep size entries; a player with the lowest score may be the
			// row dropped.
			if (!hasMySelf)
			{
				PopScoreWithUserInfo p = new PopScoreWithUserInfo();
				p.userId = PopUserManager.main.popUser.userId;
				p.userName = RankPanel.getNameInItem(PopUserManager.main.popUser.snsName,PopUserManager.main.popUser.userId);
				p.userIcon = PopUserManager.main.popUser.snsIcon;
				p.score = GetMyScore(LevelProfile.main.level);
				
				w.content.Add(p);
				w.content.Sort(Compare);
				w.content.RemoveAt(w.content.Count-1);
			}
			
			// With an empty reply the player's row is added and removed again, so no rows appear
			// and realUserIndex stays -1.
			int realUserIndex = -1;
			for (my = 0; my < size; my++)
			{
				if (w.content[my].userId == PopUserManager.main.popUser.userId)
				{
					add(my , w.content[my]);
					// The rank is the 1-based position, so index 4 shows 5.
					rank.text = (my+1).ToString();
					rankBack.SetActive(true);

					realUserIndex = my;
				}
				else
				{
					add2(my , w.content[my]);
				}
			}

			GetComponentInChildren<ScoreScroll>().Init(size,realUserIndex);
		}
	}

	/// <summary>
	/// Orders by descending score: when y scores higher the result is positive, which puts x after
	/// y.
	/// </summary>
	public int Compare(PopScoreWithUserInfo x, PopScoreWithUserInfo y)
	{
		if (y.score > x.score)
		{
			return 1;
		}
		else if(y.score < x.score)
		{
			return -1;
		}
		
		return 0;
	}
	
	void OnGetWorldRankFail(object sender, System.EventArgs e)
	{
		Debug.Log("OnGetWorldRankFail");

		MySocket.main.SocketSuccess -= OnGetWorldRankSuccess;
		MySocket.main.SocketFailed -= OnGetWorldRankFail;
	}
}
