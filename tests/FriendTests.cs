using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J25–J29: the SNS account, the rankings, adding friends, friend requests, the chat and lives sent to friends.
public class FriendTests : GameTest
{
	int Me { get { return PopUserManager.main.popUser.userId; } }

	// The channel build's guest in the Game scene, on the map (the level in view: level 1, the one reached).
	void Game()
	{
		// The panels keep their last reply and its time (real time) in statics: a new player starts without.
		foreach (Type t in new[] { typeof(FriendPanel), typeof(WorldPanel), typeof(AddFriendPanel), typeof(MessagePanel) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		SnsSDKMgr.friends.Clear();
		SnsSDKMgr.friendsLevel.Clear();
		SnsSDKMgr.friendScore.Clear();
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown("Canvas/StartButton") && SpineSDKUserMgr.main.isLoggedin && Answered("RequestGetFriendsNew"));
		Settle();
		Click("Canvas/StartButton/Guest");
		Until(() => Shown("UI/Map") && PopUserManager.main.popUser.snsType == 4 && Answered("RequestMidasInfo"), 30);
		Settle();
	}

	// Connects the stand-in Facebook account, whose friend Tom (9002) plays: the map is shown again.
	void Connect()
	{
		Click("UI/Map/FaceBookButton");
		Click("UI/FaceBookPanel/NotLogin/Connect");
		Until(() => SnsSDKMgr.friends.ContainsKey(9002) && UIAssistant.main.GetCurrentPage() == "LevelList");
		Settle();
	}

	string Ask(string type, string request) { return server.Handle("{\"type\":\"" + type + "\",\"request\":" + request + "}"); }

	void Tab(string name)
	{
		Click("UI/Map/FriendsButton");
		// The add tab's nearby query is answered before another tab asks (each panel takes the next reply).
		Settle();
		Find("UI/Friends/" + name + "Tab").GetComponent<Toggle>().isOn = true;
		Engine.Frame();
	}

	// The rows of a list: name, rank and score of each.
	static string[] Rows(string list)
	{
		return Find(list).GetComponentsInChildren<ScoreItem>().Select(i => i.nameText.text + " " + i.rankText.text + " " + i.scoreText.text).ToArray();
	}

	static string Tip { get { return Find("UI/Tips/Text").GetComponent<Text>().text; } }

	[Fact]
	public void ConnectBindsTheStandInAccountWithItsFriendsAndDisconnectUnbindsIt()
	{
		Game();
		// Opened and closed before, the panel still takes the bind result once.
		for (int i = 0; i < 2; i++)
		{
			Click("UI/Map/FaceBookButton");
			Click("UI/FaceBookPanel/Close");
		}
		// The map shown again asks for the mails: their replies come before the bind.
		Settle();
		Connect();
		Assert.Single(SnsSDKMgr.onBindSnsSuccess.GetInvocationList(), d => d.Target is FBPanel);
		GameServer.User user = server.FindUser(Me);
		Assert.Equal((1, "guest-0001"), (user.snsType, user.snsAccount));
		Assert.Equal("Tom", SnsSDKMgr.friends[9002].snsName);
		Click("UI/Map/FaceBookButton");
		SnsPlayerInfo player = Find("UI/FaceBookPanel/Player").GetComponent<SnsPlayerInfo>();
		Assert.Equal(("guest-0001", "Player"), (player.snsId, player.snsName));
		Click("UI/FaceBookPanel/LoggedIn/Invite");

		Click("UI/FaceBookPanel/LoggedIn/Disconnect");
		Until(() => server.FindUser(Me).snsType == 0 && SnsSDKMgr.friends.Count == 0);
		Settle();
		Assert.Empty(SnsSDKMgr.friends);
		Assert.True(Find("UI/FaceBookPanel/NotLogin").activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheLevelsFriendRankingAndTheWorldListHoldThePlayersOwnRow()
	{
		Game();
		Connect();
		// A won level queued for the sync raises the player's score on the server.
		PopUserManager.main.SavePlayerPopRequest(new PopEndLevelRequest(1, 0, 1, true, 5, 1500, 0, 2, new Dictionary<int, int>()));
		MySocket.main.Send(PopUserManager.main.GenerateSyncSendData());
		Until(() => server.FindUser(Me).scores.Any(s => s.level == 1 && s.score == 1500) && ProfileAssistant.main.local_profile.GetScore(1) == 1500);

		Tab("Rank");
		Until(() => Rows("UI/Friends/Rank").Length == 2);
		Assert.Equal(new[] { Me + " 1 1500", "Tom 2 1200" }, Rows("UI/Friends/Rank"));

		Click("UI/Friends/Rank/World");
		Until(() => Rows("UI/WorldPanel").Length == 4);
		Assert.Equal(new[] { "Lily 1 2600", "Player 2 1500", "Tom 3 1200", "Mia 4 800" }, Rows("UI/WorldPanel"));
		Assert.Equal("2", Find("UI/WorldPanel/MyRank/RankBack/Rank").GetComponent<Text>().text);

		// The page a won level shows for the friend just beaten, with both ranks.
		UIAssistant.main.ShowPage("FaceBook_FriendBeaten", SnsSDKMgr.friendScore[1][1], null);
		Assert.Equal(new[] { "Tom", "1500", "1200", "1", "2" },
			new[] { "FriendName", "PlayerScore", "FriendScore", "PlayerRank", "FriendRank" }.Select(n => Find("UI/FaceBook_FriendBeaten/" + n).GetComponent<Text>().text));
		Assert.Empty(Engine.Errors);
	}

	// Choosing a level shows its friends ranking on the popup; a win over a friend's score then shows that friend beaten.
	[Fact]
	public void TheChosenLevelsPopupRanksItsFriendsAndAWinOverOneShowsItBeaten()
	{
		// Ann, with 20 on level 1, is a Facebook friend beside Tom.
		server.Handle("{\"type\":\"RequestNewUser\",\"request\":{\"huId\":\"ann\",\"snsType\":1,\"snsAccount\":\"fb-7777\"}}");
		int ann = server.Users.Single(u => u.snsAccount == "fb-7777").userId;
		Ask("RequestSyncData", "{\"userId\":" + ann + ",\"scores\":[{\"level\":1,\"score\":20}]}");
		Environment.SetEnvironmentVariable("GAME_ACCOUNT_FRIENDS", "fb-9002,fb-7777");
		Game();
		Connect();
		Environment.SetEnvironmentVariable("GAME_ACCOUNT_FRIENDS", null);
		((CommonHouseImp)HouseManager.main.GetCurrentHouse()).all[1] = JsonUtility.FromJson<LevelProfile>(PlayTests.OneMoveWin());
		Click("UI/Map/LevelMap/CommonHouse/Buttons/1");
		Until(() => Rows("UI/LevelSelectedPopup/Ranking").Length == 3);
		Assert.Equal(new[] { "Tom 1 1200", ann + " 2 20", Me + " 3 0" }, Rows("UI/LevelSelectedPopup/Ranking"));
		Click("UI/LevelSelectedPopup/Play");
		Until(() => UIAssistant.main.GetCurrentPage() == "Field" && PopSessionAssistant.main.isPlaying && PopSessionAssistant.main.CanIWait());
		PlayTests.Drag(2, 0, 3, 0);
		Until(() => UIAssistant.main.GetCurrentPage() == "YouWin");
		Click("UI/YouWin/Close");
		Until(() => UIAssistant.main.GetCurrentPage() == "FaceBook_FriendBeaten");
		Assert.Equal(ann.ToString(), Find("UI/FaceBook_FriendBeaten/FriendName").GetComponent<Text>().text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void APlayerWithoutScoreRanksLastAmongFriendsAndDropsOutOfAFullWorldList()
	{
		Game();
		Connect();
		Tab("Rank");
		Until(() => Rows("UI/Friends/Rank").Length == 2);
		Assert.Equal(new[] { "Tom 1 1200", Me + " 2 0" }, Rows("UI/Friends/Rank"));
		Click("UI/Friends/Rank/World");
		Until(() => Rows("UI/WorldPanel").Length == 3);
		Assert.DoesNotContain(Rows("UI/WorldPanel"), r => r.StartsWith("Player") || r.StartsWith(Me + " "));
		Assert.False(Shown("UI/WorldPanel/MyRank/RankBack"));
		Assert.Equal("0", Find("UI/WorldPanel/MyRank/Score").GetComponent<Text>().text);
	}

	[Fact]
	public void NearbyPlayersListAndFoundPlayersGetARequestButNotOneself()
	{
		Game();
		Click("UI/Map/FriendsButton");
		Until(() => Find("UI/Friends/Add/Nearby/Content").GetComponentsInChildren<AddFriendItem>().Length == 4);
		// Opened again within the minute, the list replays the last reply in place of its rows.
		Click("UI/Friends/Close");
		Click("UI/Map/FriendsButton");
		Settle();
		Assert.Equal(4, Find("UI/Friends/Add/Nearby/Content").GetComponentsInChildren<AddFriendItem>().Length);
		AddFriendItem mia = Find("UI/Friends/Add/Nearby/Content").GetComponentsInChildren<AddFriendItem>().First(i => i.text2.text == "Mia");
		mia.GetComponent<Button>().onClick.Invoke();
		Assert.Equal("2", Find("UI/Friends/Add/Player/Level").GetComponent<Text>().text);
		Click("UI/Friends/Add/Player/Close");

		Click("UI/Friends/Add/FindId");
		Find("UI/Friends/Add/Find/Id").GetComponent<InputField>().text = Me.ToString();
		Click("UI/Friends/Add/Find/Search");
		Until(() => Shown("UI/Friends/Add/Player"));
		Click("UI/Friends/Add/Player/Add");
		Assert.Equal("CannotAddSelf", Tip);

		Click("UI/Friends/Add/FindId");
		Find("UI/Friends/Add/Find/Id").GetComponent<InputField>().text = "9001";
		Click("UI/Friends/Add/Find/Search");
		Until(() => Shown("UI/Friends/Add/Player") && Find("UI/Friends/Add/Player/Name").GetComponent<Text>().text == "Lily");
		Click("UI/Friends/Add/Player/Add");
		Until(() => Tip == "FriendRequestSent");
		Assert.Single(server.FriendRequests, q => q.from == Me);
		Assert.Contains("\"senderId\":" + Me, Ask("RequestGetMessage", "{\"userId\":9001}"));

		Click("UI/Friends/Add/MyQRCard");
		Assert.Equal("Player", Find("UI/Friends/Add/QRCard/Name").GetComponent<Text>().text);
		Click("UI/Friends/Add/Scan");
		Assert.True(Shown("UI/QRScan/DeviceCamera"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FriendRequestsAreDeclinedAcceptedAndAcceptedAllOnTheServer()
	{
		Game();
		foreach (int from in new[] { 9001, 9002, 9003 })
			Ask("RequestAddNearby", "{\"userId\":" + from + ",\"friendUserId\":" + Me + "}");
		Tab("Message");
		Func<FriendMessageItem[]> rows = () => Find("UI/Friends/Message/Requests").GetComponentsInChildren<FriendMessageItem>();
		Until(() => rows().Length == 3);
		Assert.True(Find("UI/Map/FriendsButton/Red").activeSelf && Shown("UI/Friends/MessageTab/Red"));

		rows().First(r => r.userId == 9003).transform.Find("No").GetComponent<Button>().onClick.Invoke();
		Until(() => rows().Length == 2);
		Assert.DoesNotContain(server.FriendRequests, q => q.from == 9003 && q.to == Me);
		Assert.False(server.AreFriends(Me, 9003));
		rows().First(r => r.userId == 9001).transform.Find("Yes").GetComponent<Button>().onClick.Invoke();
		Until(() => rows().Length == 1);
		Assert.True(server.AreFriends(Me, 9001));

		// Accept all goes through the list as it came, the requests already answered too.
		Click("UI/Friends/Message/AcceptAll");
		Until(() => rows().Length == 0 && server.FriendRequests.All(q => q.to != Me));
		Assert.True(server.AreFriends(Me, 9002));
		Assert.False(server.AreFriends(Me, 9003));
		Assert.False(Find("UI/Map/FriendsButton/Red").activeSelf);
	}

	[Fact]
	public void ChatLinesAreListedSentAndFetchedAndLivesReachFriends()
	{
		Game();
		Connect();
		Tab("Message");
		// A second full load asked while the first is on its way leaves the first to finish.
		PopMsgManager.main.GetMessagetAll();
		PopMsgManager.main.GetMessagetAll();
		Until(() => Answered("RequestMessageGetAll"));
		Settle();
		Assert.Equal(2, PopMsgManager.main.GetMessages(-1).Count);
		Text lines = Find("UI/Friends/Message/Chat/Lines").GetComponent<Text>();
		Until(() => lines.text == "9001: Hello everyone!\n9002: Who is on level 5?");
		Find("UI/Friends/Message/Chat/Text").GetComponent<InputField>().text = "Hi all";
		Click("UI/Friends/Message/Chat/Send");
		Until(() => Ask("RequestMessageGetAll", "{\"userId\":9001}").Contains("Hi all"));
		Until(() => lines.text.EndsWith("\n" + Me + ": Hi all"));

		Tab("Rank");
		double stamina = server.FindUser(9002).stamina;
		Click("UI/Friends/Rank/SendLives");
		Until(() => server.FindUser(9002).stamina == stamina + 1);
		Assert.Empty(Engine.Errors);
	}
}
