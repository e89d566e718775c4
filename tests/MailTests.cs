/*
 * Tests the mailbox, the rewards for reaching levels, the map buttons DinaVisible shows and the
 * tree house climb. Each test logs in as a new guest whose account the server builds from
 * server.Settings, so a test changes those settings before Game. Game waits until the server has
 * answered the events request. Play swaps LevelProfile.main for a small board whose single swap
 * wins or loses the level, and Level and TreeHouse open a map level to play that way.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using PopFish;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J22 the mailbox, J23 the gifts and unlocks a level reached gives, J24 the buttons DinaVisible shows, J9 the tree
// house's climb.
public class MailTests : GameTest
{
	void Game()
	{
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown("Canvas/StartButton") && SpineSDKUserMgr.main.isLoggedin);
		Settle();
		Click("Canvas/StartButton/Guest");
		Until(() => SceneManager.GetActiveScene().name == "Game" && Page == "LevelList" && Answered("RequestEventGetAll"));
		Settle();
	}

	int UserId { get { return PopUserManager.main.popUser.userId; } }
	static UserProfile Profile { get { return ProfileAssistant.main.local_profile; } }
	static string Text(string path) { return Find(path).GetComponent<Text>().text; }
	static string Page { get { return UIAssistant.main.GetCurrentPage(); } }

	// Opens the mailbox and waits for its rows.
	void Mailbox(int rows)
	{
		Click("UI/MyGiftButton");
		// Rows are built from the server's reply, so both the row count and the shown panel are
		// awaited.
		Until(() => Find("UI/MyGift/List/Content").transform.childCount == rows && Shown("UI/MyGift"));
	}

	[Fact]
	public void J22_ClaimGivesAMailsItemsAndRemovesIt()
	{
		Game();
		Mailbox(2);
		Assert.True(Shown("UI/MyGiftButton/Badge"));
		Assert.Equal("Mail_Welcome_Title", Text("UI/MyGift/List/Content/Mail1/Title"));
		Click("UI/MyGift/List/Content/Mail1/Claim");
		// Claiming brings up the Gift page over the mailbox while the claimed row leaves, and one
		// row remains.
		Until(() => UIAssistant.main.GetCurrentPage() == "Gift" && Find("UI/MyGift/List/Content").transform.childCount == 1);
		Assert.True(Shown("UI/MyGift"));
		Assert.Equal("seed x10 spoon x1", Text("UI/Gift/Shown"));
		Assert.Equal(10, Profile["seed"]);
		Assert.Equal(1, Profile["spoon"]);
		// Only the unclaimed mail stays on the server, with its gift in the form the server
		// stores.
		Assert.Equal("12:2,15:1", (string)server.MailsOf(UserId).Single()["gift"]);
		Click("UI/Gift/Close");
		Assert.Equal("MyGift", UIAssistant.main.GetCurrentPage());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClaimAllMergesTheGiftsOfEveryMailAndTheBadgeGoes()
	{
		Game();
		Mailbox(2);
		Click("UI/MyGift/ClaimAll");
		Until(() => UIAssistant.main.GetCurrentPage() == "Gift");
		// Merged: spoon x3 is the first mail's one (see J22) plus the second's two, and brush x1
		// comes only from the second.
		Assert.Equal("seed x10 spoon x3 brush x1", Text("UI/Gift/Shown"));
		Assert.Equal(3, Profile["spoon"]);
		Assert.Equal(3, server.FindUser(UserId).items.Single(i => i.itemType == 12).itemCount);
		Assert.Empty(server.MailsOf(UserId));
		// The list is rebuilt after the reply, so frames run before the rows and the badge are
		// checked.
		Settle();
		Assert.Equal(0, Find("UI/MyGift/List/Content").transform.childCount);
		Assert.False(Shown("UI/MyGiftButton/Badge"));
		Click("UI/Gift/Close");
		Click("UI/MyGift/Close");
		Mailbox(0);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AMailClaimedElsewhereIsRefusedAndGivesNothing()
	{
		Game();
		Mailbox(2);
		// The server handles a claim-all for this user directly, as if from another device, so the
		// client's list is stale when Mail1 is claimed.
		server.Handle(new JObject { ["type"] = "RequestMailGetAllGift", ["request"] = new JObject { ["userId"] = UserId } }.ToString());
		Click("UI/MyGift/List/Content/Mail1/Claim");
		Until(() => Shown("UI/Tips"));
		// The refusal shows a tip and changes nothing: the page, the seed count and the row all
		// stay.
		Assert.Equal("NetOff_Desc", Text("UI/Tips/Text"));
		Assert.Equal("MyGift", UIAssistant.main.GetCurrentPage());
		Assert.Equal(0, Profile["seed"]);
		Assert.True(Shown("UI/MyGift/List/Content/Mail1"));

		// Opened again, it lists what the server holds now, though another request's reply comes first.
		Click("UI/MyGift/Close");
		// The reply to an unrelated request sent just before reopening arrives first; the mailbox
		// still has to wait for its own reply and show the empty list.
		MySocket.main.Send(new RequestGetNearby(UserId));
		Click("UI/MyGiftButton");
		Until(() => PopMailManager.main.mPopMails.content.Count == 0);
		Settle();
		Assert.Equal(0, Find("UI/MyGift/List/Content").transform.childCount);
	}

	// Each button on the map as its rule says, for the events, offers and check-in state the server gives.
	[Theory]
	[InlineData("TreeHouse", "", true)]
	[InlineData("TreeHouse", "no events", false)]
	[InlineData("TreeHouse", "tree climbed", false)]
	[InlineData("PuchaseReward", "", true)]
	[InlineData("PuchaseReward", "no offers", false)]
	[InlineData("CheckIn", "", true)]
	[InlineData("CheckIn", "checked in today", false)]
	[InlineData("CheckIn", "every day checked in", false)]
	public void J24_DinaVisibleShowsAButtonWhileItsRuleHolds(string button, string state, bool shown)
	{
		// Each state is set in the server's settings before login: progress 3 on event index 1 is
		// the climb's top stage, maxCheckInId 7 is the every-day case, and nextCheckInTime an hour
		// ahead is the already-checked-in case.
		GameServer.Settings settings = server.Settings;
		if (state == "no events") settings.events.Clear();
		if (state == "tree climbed") settings.events[1]["progress"] = 3;
		if (state == "no offers") settings.purchaseRewards.Clear();
		if (state == "checked in today") settings.newUser.nextCheckInTime = PopFish.PopUtils.GetCurrentTimeInMillis() + 3600000;
		if (state == "every day checked in") settings.newUser.maxCheckInId = 7;
		Game();
		// Runs a little over a second of game time before the check, so the buttons have taken
		// their state.
		Engine.Run(1.1f);
		Assert.Equal(shown, Shown("UI/Map/" + button + "/" + button + "Button"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J9_TheTreeHouseButtonOpensTheEventsStagesAtItsProgressAndHomeGoesBack()
	{
		server.Settings.events[1]["progress"] = 1;
		Game();
		Click("UI/Map/TreeHouse/TreeHouseButton");
		Until(() => Shown("UI/Map/LevelMap/TreeHouse/Buttons/3") && !Shown("UI/Map/LevelMap/CommonHouse"));
		// With stage 1 done (progress 1), the climb stands at its second level.
		Assert.Equal(2, LevelMap.main.currentLevel);
		Assert.Equal(2, HouseManager.main.GetCurrentHouse().GetCurrentLevel());
		Click("UI/Map/LevelMap/TreeHouse/Home");
		Until(() => Shown("UI/Map/LevelMap/CommonHouse"));
		Assert.Equal("CommonHouse", HouseManager.main.GetCurrentHouseName());
		Assert.Empty(Engine.Errors);
	}

	// Plays the level shown (LevelProfile.main) on a board whose one move, the bottom row's G with the R on its right,
	// crushes three reds: won when the level asks for three, lost when it asks for four.
	void Play(bool win, string play)
	{
		// Goal element 2 with requireNum 3 or 4 and ten moves on three rows; the swap turns RRGR
		// into RRRG.
		LevelProfile level = JsonUtility.FromJson<LevelProfile>(PlayTests.Level(1, "{\"elementId\":2,\"requireNum\":" + (win ? 3 : 4) + "}", 10, "", "GBYB", "BYGY", "RRGR"));
		// The shown level's number is kept, so the result counts toward that level's rewards and
		// progress.
		level.level = LevelProfile.main.level;
		LevelProfile.main = level;
		Click(play);
		Until(() => Page == "Field" && PopSessionAssistant.main.isPlaying && PopSessionAssistant.main.CanIWait());
		Input.Pointer(Slot.GetSlot(2, 0).transform.position, TouchPhase.Began);
		Engine.Frame();
		Input.Pointer(Slot.GetSlot(3, 0).transform.position, TouchPhase.Ended);
		Until(() => Page == (win ? "YouWin" : "YouLose"));
	}

	// Opens a level of the map shown and plays it.
	void Level(string house, int level, bool win, string page)
	{
		// The page depends on the house, LevelSelectedPopup on the common house and
		// LevelUpChallenge on the tree house, and each has its own Play button.
		Click("UI/Map/LevelMap/" + house + "/Buttons/" + level);
		Until(() => Page == page);
		Play(win, "UI/" + page + "/Play");
	}

	[Fact]
	public void J23_ALevelReachedGivesItsBoosterUnlockThenItsMapGiftOnce()
	{
		server.Settings.newUser.maxLevel = 5;
		Game();
		// Winning level 5 reaches level 6 and unlocks the cleaner booster, which is shown and
		// given before the map moves on.
		Level("CommonHouse", 5, true, "LevelSelectedPopup");
		Click("UI/YouWin/Close");
		Until(() => Page == "BoosterUnlock");
		Assert.Equal("cleaner", Text("UI/BoosterUnlock/Shown"));
		Assert.Equal(1, Profile["cleaner"]);
		Click("UI/BoosterUnlock/Close");
		Until(() => LevelMap.main.currentLevel == 6 && Page == "LevelList");

		// Winning 6 with Next shows the map gift without the mailbox, marks gift_unlock7 and then
		// opens level 7's popup.
		Level("CommonHouse", 6, true, "LevelSelectedPopup");
		Click("UI/YouWin/Next");
		Until(() => Page == "Gift");
		Assert.False(Shown("UI/MyGift"));
		Assert.Equal("seed x5 bucket x1", Text("UI/Gift/Shown"));
		Assert.Equal(new[] { 5, 1, 1 }, new[] { Profile["seed"], Profile["bucket"], Profile["gift_unlock7"] });
		Click("UI/Gift/Close");
		Until(() => Page == "LevelSelectedPopup" && LevelProfile.main.level == 7);
		Click("UI/LevelSelectedPopup/Close");

		// Winning 6 again gives neither the gift nor the booster a second time: seed stays 5 and
		// cleaner stays 1.
		Level("CommonHouse", 6, true, "LevelSelectedPopup");
		Click("UI/YouWin/Close");
		Until(() => Page == "LevelList");
		Settle();
		Assert.Equal("LevelList", Page);
		Assert.Equal(new[] { 5, 1 }, new[] { Profile["seed"], Profile["cleaner"] });
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J23_TheEventsTimeGiftOpensTheLevelUpBox()
	{
		server.Settings.newUser.maxLevel = 7;
		Game();
		Level("CommonHouse", 7, true, "LevelSelectedPopup");
		Click("UI/YouWin/Close");
		Until(() => Page == "LevelUpWin");
		// Claim stays hidden until the box is opened; the diamonds reach the server only after
		// Claim.
		Assert.False(Shown("UI/LevelUpWin/Claim"));
		Assert.True(Shown("UI/LevelUpWin/Items/Item1") && !Shown("UI/LevelUpWin/Items/Item2"));
		Assert.Equal(5, Profile["seed"]);
		Click("UI/LevelUpWin/Open");
		Assert.Contains("LevelUpBoxOpen", Find("UI/LevelUpWin/Box").GetComponent<Animation>().played);
		Click("UI/LevelUpWin/Claim");
		Until(() => Page == "LevelList");
		Until(() => server.FindUser(PopUserManager.main.popUser.userId).diamond == 5);
		Assert.Empty(Engine.Errors);
	}

	void TreeHouse(int progress)
	{
		// Progress is the number of stages already done when the tree house opens.
		server.Settings.events[1]["progress"] = progress;
		Game();
		Click("UI/Map/TreeHouse/TreeHouseButton");
		Until(() => Page == "LevelList" && Shown("UI/Map/LevelMap/TreeHouse"));
	}

	[Fact]
	public void J9_TheTreeHousesTopGivesItsRewardsAndGoesHome()
	{
		TreeHouse(2);
		Level("TreeHouse", 3, true, "LevelUpChallenge");
		Click("UI/YouWin/Close");
		// Winning the top stage shows the tree house rewards, returns to the common house and,
		// with the climb finished, hides its button.
		Until(() => Page == "TreeHouseWin");
		Assert.Equal("seed x20 brush x2", Text("UI/TreeHouseWin/Shown"));
		Assert.Equal(20, Profile["seed"]);
		Click("UI/TreeHouseWin/Close");
		Until(() => Shown("UI/Map/LevelMap/CommonHouse") && Page == "LevelList");
		Engine.Run(1.1f);
		Assert.False(Shown("UI/Map/TreeHouse/TreeHouseButton"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J9_ATreeHouseStageLostSendsTheClimbBackToItsFirstStage()
	{
		TreeHouse(1);
		Click("UI/Map/LevelMap/TreeHouse/Buttons/2");
		Until(() => Page == "LevelUpChallenge");
		Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(s => Shown("UI/LevelUpChallenge/Stage" + s + "/Done")));
		Assert.True(Shown("UI/LevelUpChallenge/Stage2/Here"));
		Play(false, "UI/LevelUpChallenge/Play");
		// A lost stage resets progress to 0 at once, before YouLose is closed, and the climb
		// restarts at level 1.
		Assert.Equal(0, PopEventDataAssistant.main.GetEventByType(LocalEventUserData.EventUserDataType.TreeHouse).progress);
		Click("UI/YouLose/Close");
		Until(() => Page == "LevelList" && LevelMap.main.currentLevel == 1);
		Assert.Equal(1, HouseManager.main.GetCurrentHouse().GetCurrentLevel());
		Assert.Equal("TreeHouse", HouseManager.main.GetCurrentHouseName());
		Assert.Empty(Engine.Errors);
	}
}
