using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Logs the phone's account in through the splash, onto the house map.
public abstract class MapTest : GameTest
{
	protected const string Buttons = "UI/Map/LevelMap/CommonHouse/Buttons/";

	// The level bundles an earlier run loaded stay in LoadLevelData's statics: these runs play the levels shipped.
	protected MapTest() { Assets._Solsalor.Match_Tree_Engine.Scripts.Load.LoadLevelData.allLevel.Clear(); }

	// The phone's account (its huId and channel account) as the server already holds it, with Tom (level 4) among
	// its SNS friends, and this data.
	protected void Account(string data, int snsType = 4)
	{
		server.Handle("{\"type\":\"RequestNewUser\",\"request\":{\"huId\":\"Setting_Playername\",\"snsType\":" + snsType + ",\"snsAccount\":\"guest-0001\",\"friends\":[\"fb-9002\"]}}");
		int id = server.Users.Single(u => u.snsAccount == "guest-0001").userId;
		server.Handle("{\"type\":\"RequestSyncData\",\"request\":{\"userId\":" + id + "," + data + "}}");
	}

	protected void Game(string button = "Guest")
	{
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown("Canvas/StartButton") && Answered("RequestGetFriendsNew"));
		Settle();
		Click("Canvas/StartButton/" + button);
		Until(() => SceneManager.GetActiveScene().name == "Game" && UIAssistant.main.GetCurrentPage() == "LevelList" && Shown("UI/Map"));
		Settle();
	}

	protected static string Label(string path) { return Find(path).GetComponent<Text>().text; }
}

// J6–J8: the house map, its level buttons and popups, the chapter cards and the friends on the map.
public class MapTests : MapTest
{
	[Theory]
	[InlineData(5, "LevelSelectedPopup")]
	[InlineData(0, "NotEnoughLives")]
	public void TheMapStandsThePlayerAtTheLevelReachedAndALevelOpensItsPopup(int stamina, string page)
	{
		Account("\"maxLevel\":3,\"stamina\":" + stamina + ",\"scores\":[{\"level\":1,\"score\":700}]");
		Game();
		Assert.Equal("LevelList", UIAssistant.main.GetCurrentPage());
		Assert.Equal(3, LevelMap.main.currentLevel);
		Assert.Equal(Find(Buttons + "3").transform.position, Find("UI/Map/LevelMap/CommonHouse/Player").transform.position);
		Assert.True(Find(Buttons + "3").GetComponent<Button>().interactable);
		Assert.True(Shown(Buttons + "4/Lock"));
		Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(s => Shown(Buttons + "1/Star" + s)));

		Click(Buttons + "1");
		Until(() => Shown("UI/" + page));
		Assert.Equal(page, UIAssistant.main.GetCurrentPage());
		if (stamina > 0)
			Assert.Equal(new[] { "1", "2" }, new[] { Label("UI/" + page + "/Level"), Label("UI/" + page + "/Stars") });
		Click("UI/" + page + "/Close");
		Until(() => UIAssistant.main.GetCurrentPage() == "LevelList");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AChapterCardShowsItsStarsAndProgressAndOpensTheMapThere()
	{
		Account("\"maxLevel\":3,\"scores\":[{\"level\":1,\"score\":700},{\"level\":2,\"score\":1300}]");
		Game();
		Click("UI/Map/MiniMapButton");
		Until(() => Shown("UI/MiniMap"));
		string card = "UI/MiniMap/Content/Chapter1/";
		Assert.Equal(new[] { "5", "15", "5" }, new[] { Label(card + "Stars"), Label(card + "TotalStars"), Label(card + "EndLevel") });
		Assert.Equal(0.5f, Find(card + "Progress").GetComponent<Slider>().value);
		Assert.True(Shown(card + "Player"));
		Assert.False(Shown("UI/MiniMap/Content/Chapter2/Player"));
		Assert.Equal(Find("UI/MiniMap/ViewPoint").transform.position.y, Find(card).transform.position.y);

		Click("UI/MiniMap/Content/Chapter2/Open");
		Until(() => UIAssistant.main.GetCurrentPage() == "LevelList");
		Assert.Equal(Find("UI/Map/LevelMap/ViewPoint").transform.position.y, Find(Buttons + "8").transform.position.y);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FriendsTheServerHoldsStandAtTheirLevels()
	{
		// Oppo's sign-in sends no request after the friends query, whose handler a reply on its way as the splash's
		// socket gives way to the Game scene's could reach instead (YSDK's pay account).
		SplashScene.sdk = SDKCenter.SDKType.OppoSDK;
		Account("\"maxLevel\":2", 5);
		Game("Start");
		Transform friends = Find("UI/Map/LevelMap/CommonHouse/Friends").transform;
		Assert.Equal(1, friends.childCount);
		Assert.Equal(Find(Buttons + "4").transform.position, friends.GetChild(0).position);
		Assert.Equal("Tom", friends.GetChild(0).GetComponentInChildren<Text>().text);
		Assert.Empty(Engine.Errors);
	}
}
