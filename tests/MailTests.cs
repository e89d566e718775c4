using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J22 the mailbox, J24 the buttons DinaVisible shows, J9 the tree house.
public class MailTests : GameTest
{
	void Game()
	{
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown("Canvas/StartButton") && SpineSDKUserMgr.main.isLoggedin);
		Settle();
		Click("Canvas/StartButton/Guest");
		Until(() => SceneManager.GetActiveScene().name == "Game" && Answered("RequestMidasInfo") && Answered("RequestEventGetAll"));
		Settle();
	}

	int UserId { get { return PopUserManager.main.popUser.userId; } }
	static UserProfile Profile { get { return ProfileAssistant.main.local_profile; } }
	static string Text(string path) { return Find(path).GetComponent<Text>().text; }

	// Opens the mailbox and waits for its rows.
	void Mailbox(int rows)
	{
		Click("UI/Map/MyGiftButton");
		Until(() => Find("UI/MyGift/List/Content").transform.childCount == rows && Shown("UI/MyGift"));
	}

	[Fact]
	public void J22_ClaimGivesAMailsItemsAndRemovesIt()
	{
		Game();
		Mailbox(2);
		Assert.True(Shown("UI/Map/MyGiftButton/Badge"));
		Assert.Equal("Mail_Welcome_Title", Text("UI/MyGift/List/Content/Mail1/Title"));
		Click("UI/MyGift/List/Content/Mail1/Claim");
		Until(() => UIAssistant.main.GetCurrentPage() == "Gift" && Find("UI/MyGift/List/Content").transform.childCount == 1);
		Assert.Equal("seed x10 spoon x1", Text("UI/Gift/Shown"));
		Assert.Equal(10, Profile["seed"]);
		Assert.Equal(1, Profile["spoon"]);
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
		Assert.Equal("seed x10 spoon x3 brush x1", Text("UI/Gift/Shown"));
		Assert.Equal(3, Profile["spoon"]);
		Assert.Equal(3, server.FindUser(UserId).items.Single(i => i.itemType == 12).itemCount);
		Assert.Empty(server.MailsOf(UserId));
		Settle();
		Assert.Equal(0, Find("UI/MyGift/List/Content").transform.childCount);
		Assert.False(Shown("UI/Map/MyGiftButton/Badge"));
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
		server.Handle(new JObject { ["type"] = "RequestMailGetAllGift", ["request"] = new JObject { ["userId"] = UserId } }.ToString());
		Click("UI/MyGift/List/Content/Mail1/Claim");
		Until(() => Shown("UI/Tips"));
		Assert.Equal("NetOff_Desc", Text("UI/Tips/Text"));
		Assert.Equal("MyGift", UIAssistant.main.GetCurrentPage());
		Assert.Equal(0, Profile["seed"]);
		Assert.True(Shown("UI/MyGift/List/Content/Mail1"));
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
		GameServer.Settings settings = server.Settings;
		if (state == "no events") settings.events.Clear();
		if (state == "tree climbed") settings.events[1]["progress"] = 3;
		if (state == "no offers") settings.purchaseRewards.Clear();
		if (state == "checked in today") settings.newUser.nextCheckInTime = PopFish.PopUtils.GetCurrentTimeInMillis() + 3600000;
		if (state == "every day checked in") settings.newUser.maxCheckInId = 7;
		Game();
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
		Assert.Equal(2, LevelMap.main.currentLevel);
		Assert.Equal(2, HouseManager.main.GetCurrentHouse().GetCurrentLevel());
		Click("UI/Map/LevelMap/TreeHouse/Home");
		Until(() => Shown("UI/Map/LevelMap/CommonHouse"));
		Assert.Equal("CommonHouse", HouseManager.main.GetCurrentHouseName());
		Assert.Empty(Engine.Errors);
	}
}
