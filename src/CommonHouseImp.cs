/*
 * Hosts the levels of one map: it gathers level profiles from child Level objects and loaded level
 * data, opens the level-selected or lives page, and queues start, end and item requests for the
 * signed-in user. It also runs the win, lose and quit flows. After a quit, the map's current level
 * is synced with the profile's current_level. Then, in order, a friend-passed page, a
 * friend-beaten page and an item-unlock page are tried, and if none is shown the player token
 * moves along the path; each page's callback resumes the remaining steps. The map level being
 * exactly one below current_level is the shared signal, read across these methods, that a new
 * level was just reached and still needs animating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PopFish;
using UnityEngine;

public class CommonHouseImp : HouseImp {

	public List<MapLocation> locations;
	//关卡父节点
	public Transform levelsTransform;

	/// <summary>
	/// Level number to profile. Awake fills it from scene children, then UpdateLevel overwrites or
	/// extends it; GetLevel indexes it directly, so a missing key throws KeyNotFoundException.
	/// </summary>
	public Dictionary<int, LevelProfile> all = new Dictionary<int, LevelProfile>();
	public HouseMapPlayerPath path;
	public HouseMapPlayer player;
	public FriendsMap friendsMap;
	[HideInInspector]
	private int playLevel = -1;

	/// <summary>
	/// Page name shown by LoadLevelUI and at the end of a quit.
	/// </summary>
	public string levelUI;
	public string levelButton;

	public override void Init()
	{
		// Throws if the profile's current level is not in all, so Awake must already have filled
		// the dictionary.
		LevelProfile.main = GetLevel(GetCurrentLevel());
	}

	public override HouseMapPlayer GetMapPlayer()
	{
		return player;
	}

	public override void UpdateMapPlayer()
	{
		// Uses the map's level rather than the profile's, so after a win the token stays on the
		// old button until MovePlayer animates it.
		int level = LevelMap.main.currentLevel;
		if (player && path) {
			Transform levelButton = path.GetLevelButton(level);
			if (levelButton) {
				player.transform.position = levelButton.position;
			}
		}
	}

	public override void UpdateFriendPlayer()
	{
		if (friendsMap != null) {
			// Cleared first so friends are rebuilt from the current SnsSDKMgr.friends.
			friendsMap.Clear();
		}

		if (SnsSDKMgr.friends.Count > 0 && friendsMap != null) {

			foreach (KeyValuePair<int, PopFriendData> friend in SnsSDKMgr.friends) {
				if (friendsMap != null) {
					int userId = friend.Key;
					int maxLevel = friend.Value.maxLevel;

					GameObject friendObj = friendsMap.GetFriend(userId);
					if (friendObj == null) {
						friendsMap.AddFriend(userId, maxLevel);
					} else {
						// A friend already on the map is re-added only when their shown level is
						// known (not -1) and differs, e.g. shown at 12 and now 15: removed, then
						// added at 15.
						if (friendsMap.GetFriendLevel(userId) != -1 && friendsMap.GetFriendLevel(userId) != maxLevel) {
							friendsMap.RemoveFriend(userId);
							friendsMap.AddFriend(userId, maxLevel);
						}
					}

				}
			}
		}
	}

	public override void LoadLevel(int level)
	{
		// Unknown levels are ignored and LevelProfile.main keeps its previous value.
		if (!all.ContainsKey(level)) return;
		LevelProfile.main = all[level];
		if (LiveSystemAssistant.lives > 0) {
			UIAssistant.main.ShowPageAfterAni("LevelSelectedPopup");
		} else {
			UIAssistant.main.ShowPageAfterAni("NotEnoughLives");
		}
	}

	public override bool ContainLevel(int level)
	{
		return all.ContainsKey(level);
	}

	public override LevelProfile GetLevel(int level)
	{
		// Callers should check ContainLevel first.
		return all[level];
	}

	public override void StartLevel()
	{
		Guide.LoadLevel(LevelProfile.main.level);
		// Recorded here so GetPlayLevel reports the level actually started.
		playLevel = LevelProfile.main.level;
		if (PopUserManager.main.popUser != null) {
			// Incremented before the request is built, so each start carries a new id; the end and
			// item requests later reuse it.
			PopUserManager.main.popUser.gameId++;
			Dictionary<int, int> itemIds = new Dictionary<int, int>();
			foreach (string booster in SUBoosterButton.bag) {
				ItemType itemType = PopUtils.ConvertItemType(booster);
				// Each bag booster counts once; two boosters mapping to the same item type would
				// make Add throw.
				itemIds.Add((int)itemType, 1);
			}
			// Saves the incremented gameId before queuing the start request.
			PopUserManager.main.SavePopUserToPrefs(false);
			PopStartLevelRequest popStartLevelRequest = new PopStartLevelRequest(PopUserManager.main.popUser.gameId,
				 PopUtils.GetCurrentTimeInMillis(), LevelProfile.main.level, itemIds);
			PopUserManager.main.SavePlayerPopRequest(popStartLevelRequest);
		}

	}

	public override int GetCurrentLevel()
	{
		return ProfileAssistant.main.local_profile.current_level;
	}

	public override int GetPlayLevel()
	{
		return playLevel;
	}

	public override void SetCurrentLevel(int level)
	{
		ProfileAssistant.main.local_profile.current_level = level;
	}

	public override void PlayNextLevel()
	{
		// Same quit flow, but with needLoadNextLevel set so PlayerMoveEnd opens the following
		// level.
		StartCoroutine(PlayNextLevelRoutine());
	}

	public override void RestartLevel()
	{
		// Quits to the map first, then reopens the same level through LoadLevel.
		StartCoroutine(PlayLevelRoutine(LevelProfile.main.level));
	}

	public override List<MapLocation> GetMapLocations()
	{
		return locations;
	}

	public override void LoadLevelUI()
	{
		UIAssistant.main.ShowPage(levelUI, true, true);
	}

	public override string GetLevelButtonType()
	{
		return levelButton;
	}

	public override void Quit()
	{
		StartCoroutine(QuitCoroutine());
	}

	public override void Lose()
	{
		if (PopUserManager.main.popUser != null) {
			// The stored score gives the earlier star count; the new star count is sent as 0
			// because the level was lost.
			int score = ProfileAssistant.main.local_profile.GetScore(LevelProfile.main.level);
			int oriStar = LiveSystemAssistant.GetLevelStar(score);
			PopEndLevelRequest endLevelRequest = new PopEndLevelRequest(PopUserManager.main.popUser.gameId,
			  PopUtils.GetCurrentTimeInMillis(), LevelProfile.main.level, false, PopSessionAssistant.main.movesCount,
			  PopSessionAssistant.main.score, oriStar, 0, PopSessionAssistant.main.GetTargetCompletionDict());
			PopUserManager.main.SavePlayerPopRequest(endLevelRequest);
		}
		ShowLosePopup();
	}

	public override void Win()
	{
		StartCoroutine(YouWin());
	}

	void Awake()
	{
		// The true argument includes inactive children; two children with the same level number
		// make Add throw.
		Level[] levels = levelsTransform.GetComponentsInChildren<Level>(true);

		foreach (Level level in levels)
		{
			all.Add(level.profile.level, level.profile);
		}

		// Runs after the scene pass so loaded data overrides scene profiles.
		UpdateLevel();
	}

	public void UpdateLevel()
	{

		// For every loaded entry, an existing key is replaced and a new key is added.
		foreach(KeyValuePair<int, LevelProfile> k in Assets._Solsalor.Match_Tree_Engine.Scripts.Load.LoadLevelData.allLevel)
		{
			int levelIndex = k.Key;

			if (all.ContainsKey(levelIndex))
			{
				all[levelIndex] = k.Value;
			}
			else
			{
				all.Add(k.Key, k.Value);
			}
		}
	}
		
	IEnumerator YouWin()
	{
		//记录第一次通过这个关卡
		PlayerPrefs.SetInt("FirstPass", 1);
		// Marks the session over before any score work.
		PopSessionAssistant.main.isPlaying = false;

		int score = PopSessionAssistant.main.score;

		// Read before SetScore, so oriStar reflects the previous best, not this win.
		int oriScore = ProfileAssistant.main.local_profile.GetScore(LevelProfile.main.level);
		int oriStar = LiveSystemAssistant.GetLevelStar(oriScore);
		int newStar = LiveSystemAssistant.GetLevelStar(score);

		PopSessionAssistant.main.returnLive = LiveSystemAssistant.LevelCompleteReturnLive(score);

		//当通关的时候将当前关卡加1
		if (ProfileAssistant.main.local_profile.current_level == LevelProfile.main.level && ContainLevel(GetCurrentLevel() + 1)) {
			// Advances only when the won level is the frontier and a next level exists, e.g.
			// current_level 7, won 7, level 8 present gives 8; replaying level 3 or winning the
			// last level changes nothing.
			ProfileAssistant.main.local_profile.current_level = ProfileAssistant.main.local_profile.current_level + 1;
		}

		int lastScore = ProfileAssistant.main.local_profile.GetScore(LevelProfile.main.level);
		int lastStar = LiveSystemAssistant.GetLevelStar(lastScore);

		int currentScore = score;
		int currentStar = LiveSystemAssistant.GetLevelStar(currentScore);

		//个人关卡升级
		if (currentStar - lastStar > 0)
		{
			// Only gained stars are added, e.g. stored 1 star, now 3 stars gives savingBox += 2.
			int addCost = (currentStar - lastStar);
			//存钱罐增加新获得的星数
			ProfileAssistant.main.local_profile["savingBox"] += addCost;
		}

		// Written after both star comparisons, so they saw the earlier score.
		ProfileAssistant.main.local_profile.SetScore(LevelProfile.main.level, score);

		if (PopUserManager.main.popUser != null) {
			PopEndLevelRequest endLevelRequest = new PopEndLevelRequest(PopUserManager.main.popUser.gameId,
			   PopUtils.GetCurrentTimeInMillis(), LevelProfile.main.level, true, PopSessionAssistant.main.movesCount,
			   score, oriStar, newStar, PopSessionAssistant.main.GetTargetCompletionDict());
			PopUserManager.main.SavePlayerPopRequest(endLevelRequest);
		}

		GameCamera.main.HideField();
		// Waits for running UI animations, then one more frame, before opening the win page.
		while (CPanel.uiAnimation > 0) { yield return 0; }
		yield return 0;
		UIAssistant.main.ShowPage("YouWin");
		// Persists the profile, including the advanced level and saving box, after the page is
		// shown.
		UserProfileUtils.WriteProfileOnDevice(ProfileAssistant.main.local_profile);
	}

	IEnumerator PlayNextLevelRoutine() {
		yield return StartCoroutine(QuitCoroutine(true));
	}

	IEnumerator QuitCoroutine(bool needLoadNextLevel = false)
	{
		PopSessionAssistant.main.isPlaying = false;
		// Stops session coroutines so no move or cascade logic runs on the removed field.
		PopSessionAssistant.main.StopAllCoroutines();
		FieldAssistant.main.RemoveField();
		PopSessionAssistant.Reset();

		// Only when the camera was showing the field: hide it through the field page, then remove
		// the field again once the hide routine ends.
		if (GameCamera.main.playing) {
			UIAssistant.main.ShowPage("Field");
			yield return StartCoroutine(GameCamera.main.HideFieldRoutine());
			FieldAssistant.main.RemoveField();
			while (CPanel.uiAnimation > 0) { yield return 0; }
		}

		//当地图的关卡落后于真实关卡进度时，将地图关卡与真实关卡同步处理
		int realLevel = ProfileAssistant.main.local_profile.current_level;
		int mapLevel = LevelMap.main.currentLevel;
		// If the map is exactly one behind, the gap is kept so MovePlayerPre can animate the step;
		// otherwise the map jumps. E.g. current 8, map 7 stays; current 8, map 5 becomes 8.
		if (realLevel - 1 != mapLevel)
		{
			LevelMap.main.currentLevel = ProfileAssistant.main.local_profile.current_level;
		}

		UIAssistant.main.ShowPage("Loading");

		while (CPanel.uiAnimation > 0) { yield return 0; }

		UIAssistant.main.ShowPage(levelUI);

		// Clicks are blocked while the level page animates in.
		UIAssistant.main.ShowForbidClick();
		while (CPanel.uiAnimation > 0) { yield return 0; }
		UIAssistant.main.HideForbidClick();

		MovePlayerPre(needLoadNextLevel);

		// Runs as soon as MovePlayerPre returns, without waiting for any page callback.
		SyncData();
	}

	private void SyncData() {
		// Skipped with no user or the temporary user id; a null request is not sent.
		if (PopUserManager.main.popUser != null && PopUserManager.main.popUser.userId != PopUserManager.TEMP_USER_ID) {
			RequestSyncBackgroud request = PopUserManager.main.GenerateSyncBackgroudData();
			if (request != null) {
				MySocket.main.Send(request);
			}
		}
	}


	private void MovePlayerPre(bool needLoadNextLevel = false) {
		int realLevel = ProfileAssistant.main.local_profile.current_level;
		int mapLevel = LevelMap.main.currentLevel;
		// Each helper that opens a page returns true and continues the chain from that page's
		// callback, so this method must stop.
		if (realLevel - 1 == mapLevel && ShowLevelPassedFriend(needLoadNextLevel)) {
			return;
		}
		// Checked even when the map is not one behind, e.g. after replaying an old level with a
		// better score.
		if (ShowScorePassedFriend(needLoadNextLevel)) {
			return;
		}
		// Item unlocks and movement apply only to a freshly reached level.
		if (realLevel - 1 == mapLevel) {
			if (ShowItemUnlocked(needLoadNextLevel)) {
				return;
			}
			MovePlayer(needLoadNextLevel);
		}
	}


	private bool ShowLevelPassedFriend(bool needLoadNextLevel = false) {
		int realLevel = ProfileAssistant.main.local_profile.current_level;
		int mapLevel = LevelMap.main.currentLevel;
		// Shown only when friends are listed at the level just passed.
		if (mapLevel == realLevel - 1 && SnsSDKMgr.friendsLevel.ContainsKey(mapLevel) && SnsSDKMgr.friendsLevel[mapLevel].Count > 0) {
			UIAssistant.main.ShowPageAfterAni("FaceBook_FriendPassed", () => {
				if (ShowScorePassedFriend(needLoadNextLevel)) {
					return;
				}
				if (ShowItemUnlocked(needLoadNextLevel)) {
					return;
				}
				MovePlayer(needLoadNextLevel);
			});
			return true;
		}
		return false;
	}

	private bool ShowScorePassedFriend(bool needLoadNextLevel = false) {
		int level = LevelProfile.main.level;
		if (SnsSDKMgr.friendScore.ContainsKey(level) && SnsSDKMgr.friendScore[level].Count > 0) {
			// The list is a reference into SnsSDKMgr.friendScore, so the edits below change the
			// shared ranking.
			List<PopScoreWithUserInfo> newRanks = SnsSDKMgr.friendScore[level];
			int userId = PopUserManager.main.popUser.userId;
			int score = (ProfileAssistant.main.local_profile.GetScore(level));

			int myRankIndex = newRanks.FindIndex(obj => obj.userId == userId);

			// Acts only when the user is listed and not already first.
			if (myRankIndex != -1 && myRankIndex > 0) {
				//保存自己原始排名
				PopScoreWithUserInfo myOriRank = newRanks[myRankIndex];
				int oriScore = myOriRank.score;
				newRanks.RemoveAt(myRankIndex);
				//添加自己新的排名
				PopScoreWithUserInfo myNewRank = new PopScoreWithUserInfo();
				myNewRank.level = level;
				myNewRank.score = score;
				myNewRank.userId = userId;
				newRanks.Add(myNewRank);
				//重新生成新的排名
				newRanks.Sort((x, y) => (-(x.score).CompareTo(y.score)));

				if (score > oriScore) {
					int myNewRankIndex = newRanks.FindIndex(obj => obj.userId == userId);
					int lastFriendIndex = myNewRankIndex + 1;
					// E.g. scores 900, 800, then 700 at index 2; a new 850 sorts to 900, 850, 800,
					// index 1 < 2, so the friend at index 2 (800) is shown as beaten.
					if (myNewRankIndex < myRankIndex && lastFriendIndex < newRanks.Count) {
						//获取被击败的朋友
						PopScoreWithUserInfo beatenFriend = newRanks[lastFriendIndex];
						UIAssistant.main.ShowPageAfterAni("FaceBook_FriendBeaten", beatenFriend, () => {
							if (ShowItemUnlocked(needLoadNextLevel)) {
								return;
							}
							MovePlayer(needLoadNextLevel);
						});
						return true;
					}
				}

			}
		}
		return false;
	}

	private bool ShowItemUnlocked(bool needLoadNextLevel = false) {
		int realLevel = ProfileAssistant.main.local_profile.current_level;
		int mapLevel = LevelMap.main.currentLevel;
		if (mapLevel == realLevel - 1) {
			ItemUnlock itemUnlock = ItemUnlockAssistant.main.FindUnlockItem(realLevel);
			if (itemUnlock != null) {
				// The unlock mark grants the items once; later visits skip this block but still
				// show the page.
				if (ProfileAssistant.main.local_profile[itemUnlock.unlockMark] == 0) {
					ProfileAssistant.main.local_profile[itemUnlock.unlockMark] = 1;
					ProfileAssistant.main.local_profile[itemUnlock.item] += itemUnlock.itemCount;
					if(PopUserManager.main.popUser != null) {
						// Reloads the user from the profile so the granted items are saved before
						// the acquire request is queued.
						PopUserManager.main.LoadFromProfileData();
						PopUserManager.main.SavePopUserToPrefs(false);
						Dictionary<int, int> itemIDs = new Dictionary<int, int>();
						itemIDs.Add((int)PopUtils.ConvertItemType(itemUnlock.item), itemUnlock.itemCount);
						PopAcquireItemRequest popAcquireItemRequest = new PopAcquireItemRequest(PopUserManager.main.popUser.gameId,
						     PopUtils.GetCurrentTimeInMillis(), itemIDs, 0);
						PopUserManager.main.SavePlayerPopRequest(popAcquireItemRequest);
					}
				}
				// Shown whenever an unlock is defined for this level, even if it was granted
				// earlier.
				UIAssistant.main.ShowPageAfterAni("BoosterUnlock", itemUnlock.showBooster, () => {
					MovePlayer(needLoadNextLevel);
				});
				return true;
			}
		}
		return false;
	}

	private void MovePlayer(bool needLoadNextLevel = false) {
		Debug.Log("MovePlayer");
		int mapLevel = LevelMap.main.currentLevel;
		int realLevel = GetCurrentLevel();

		// Does nothing unless the map is one level behind the profile.
		if (realLevel - 1 == mapLevel) {
			Transform startButton = path.GetLevelButton(mapLevel);
			Transform endButton = path.GetLevelButton(realLevel);
			Transform palace = path.GetPalaceTransform(mapLevel);
			LevelButton levelButton = LevelMap.main.GetLevelButton(mapLevel);

			// A button with a palace takes the palace route; otherwise it is a straight move
			// between the two buttons.
			if (levelButton && levelButton.mapPalace != null) {
				// Clicks stay blocked until UnlockLevelButton's callback re-enables them.
				UIAssistant.main.ShowForbidClick();
				player.MoveToPalace(levelButton, startButton, palace, endButton, () => {
					StartCoroutine( UnlockLevelButton(() => { 
						UIAssistant.main.HideForbidClick();
						PlayerMoveEnd(needLoadNextLevel);
					}));
				});
			} else {
				UIAssistant.main.ShowForbidClick();
				player.Move(startButton, endButton, () => { 
					StartCoroutine( UnlockLevelButton(()=>{
						UIAssistant.main.HideForbidClick();
						PlayerMoveEnd(needLoadNextLevel);
					})); 
				});
			}
		}
	}

	IEnumerator UnlockLevelButton(Action callback = null) {
		// Animates the profile's current level, the destination button.
		LevelButton levelButton = LevelMap.main.GetLevelButton(GetCurrentLevel());
		if (levelButton != null) {
			levelButton.PlayMoveEndAnimation();
		}
		// Half a second for the button animation before continuing.
		yield return new WaitForSeconds(0.5f);

		if (callback != null) {
			callback();
		}
	}
		

	private void PlayerMoveEnd(bool needLoadNextLevel) {
		// The map now matches the profile, so later quits do not animate this step again.
		LevelMap.main.currentLevel = GetCurrentLevel();
		if (GiftUnlockAssistant.main.CheckShowGiftUnlock()) {
			GiftUnlock giftUnlock = GiftUnlockAssistant.main.FindUnlockItem(ProfileAssistant.main.local_profile.current_level);
			// If the check passes but GetGift returns false, neither a page nor the next level is
			// opened.
			if (GiftUnlockAssistant.main.GetGift()) {
				string pageName = "Gift";
				// Time gifts use the level-up page instead.
				if (giftUnlock.type == GiftUnlock.GiftType.Time) {
					pageName = "LevelUpWin";
				}
				UIAssistant.main.ShowPage(pageName, giftUnlock.gifts, () => {
					if (needLoadNextLevel) {
						// Opens the next level only if already unlocked, e.g. level 7 played with
						// current_level 8 opens 8.
						if (LevelProfile.main.level + 1 <= ProfileAssistant.main.local_profile.current_level) {
							LoadLevel(LevelProfile.main.level + 1);
						}
					}
				});
			} 
		}
		else if (needLoadNextLevel) {
			if (LevelProfile.main.level + 1 <= ProfileAssistant.main.local_profile.current_level) {
				LoadLevel(LevelProfile.main.level + 1);
			}
		}
	}

	IEnumerator PlayLevelRoutine(int level)
	{
		yield return StartCoroutine(QuitCoroutine(false));
		// LoadLevel then shows the level-selected or lives page.
		while (CPanel.uiAnimation > 0) { yield return 0; }
		LoadLevel(level);
	}

	private void ShowLosePopup(){

		AudioAssistant.Shot ("YouLose");
		PopSessionAssistant.main.isPlaying = false;
		GameCamera.main.HideField();
		// Both field views are hidden before the lose page opens.
		UIGuideCamera.main.HideField();
		UIAssistant.main.ShowPage("YouLose");

	}

	IEnumerator MapPlayerMove() {
		yield break;
	}
}
