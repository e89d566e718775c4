/*
 * Drives the app's start from the splash scene against the test server: channel and guest logins,
 * level 1 for a new player, the update dialog, level version downloads, the channel SDK's user
 * info, account transfer and feedback. Splash waits for the login and the friends answer, and
 * InGame tells when the Game scene shows its map. Tests that need a second start call Engine.Reset
 * and Scenes.Register before loading the splash again. The server is still read after that, so its
 * users and settings carry over to the later start.
 */
using System.Linq;
using Assets._Solsalor.Match_Tree_Engine.Scripts.Load;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J1–J5: the splash, the account, the version answers, account transfer and feedback.
public class StartTests : MapTest
{
	/// <summary>
	/// Serves as an Until condition after a start button, true once the Game scene is active and
	/// its map is shown.
	/// </summary>
	static bool InGame() { return SceneManager.GetActiveScene().name == "Game" && Shown("UI/Map"); }

	/// <summary>
	/// The caller sets SplashScene.sdk or sns beforehand; this waits for the start button, a
	/// finished login and the friends answer, then settles.
	/// </summary>
	void Splash()
	{
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown("Canvas/StartButton") && SpineSDKUserMgr.main.isLoggedin && Answered("RequestGetFriendsNew"));
		Settle();
	}

	/// <summary>
	/// Each row pairs a channel and the button pressed with the snsType the server should store for
	/// the new account.
	/// </summary>
	[Theory]
	[InlineData(SDKCenter.SDKType.YSDK, "Start", 4)]
	[InlineData(SDKCenter.SDKType.YSDK, "QQ", 4)]
	[InlineData(SDKCenter.SDKType.OppoSDK, "Start", 5)]
	[InlineData(SDKCenter.SDKType.VivoSDK, "Start", 6)]
	[InlineData(SDKCenter.SDKType.MeiZu, "Start", 7)]
	public void ChannelLoginBindsTheAccountAndOpensTheGame(SDKCenter.SDKType sdk, string button, int snsType)
	{
		SplashScene.sdk = sdk;
		Splash();
		Assert.Equal(1f, Find("Canvas/Slider").GetComponent<Slider>().value);
		Click("Canvas/StartButton/" + button);
		Until(InGame);
		GameServer.User user = server.Users.Single(u => u.snsAccount == "guest-0001");
		Assert.Equal(snsType, user.snsType);
		Assert.Equal(user.userId, PopUserManager.main.popUser.userId);
		Assert.Null(Find("Canvas"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SnsGuestCreatesAServerUserAndALaterStartSyncsWithoutTheChoice()
	{
		// With sns set, the splash offers a login method choice instead of the start button.
		SplashScene.sns = true;
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown("Canvas/LoginMethod"));
		Click("Canvas/LoginMethod/Guest");
		Until(InGame);
		int userId = PopUserManager.main.popUser.userId;
		Assert.NotNull(server.FindUser(userId));

		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown("Canvas/Start"));
		// On the later start the stored account skips the choice, and the same server user is
		// reused.
		Assert.False(Shown("Canvas/LoginMethod"));
		Click("Canvas/Start");
		Until(InGame);
		Assert.Equal(userId, PopUserManager.main.popUser.userId);
	}

	// A player who never passed level 1 goes straight into it; once won, its end walks the player on the map
	// to level 2, and the next start goes to the map.
	[Theory]
	[InlineData(false, "Canvas/StartButton/Start", "Canvas/StartButton/Start")]
	[InlineData(true, "Canvas/LoginMethod/Guest", "Canvas/Start")]
	public void ANewPlayerPlaysLevel1FirstAndAfterItsWinStartsAtTheMap(bool sns, string button, string nextButton)
	{
		// Removing this key makes the player count as one who never passed level 1.
		PlayerPrefs.DeleteKey("FirstPass");
		// Level 1 becomes the one-move level, so the Drag below wins it by making RRR in the
		// bottom row.
		LoadLevelData.allLevel[1] = JsonUtility.FromJson<LevelProfile>(PlayTests.OneMoveWin());
		SplashScene.sns = sns;
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown(button) && Answered("RequestCheckVersion"));
		Settle();
		Click(button);
		Until(() => UIAssistant.main.GetCurrentPage() == "Field" && PopSessionAssistant.main.isPlaying && PopSessionAssistant.main.CanIWait());
		Assert.Equal(1, LevelProfile.main.level);
		PlayTests.Drag(2, 0, 3, 0);
		Until(() => UIAssistant.main.GetCurrentPage() == "YouWin");
		Click("UI/YouWin/Close");
		// ForbidClick hides again only when the walk to level 2 has ended, and the player marker
		// must then sit on button 2.
		Until(() => LevelMap.main.currentLevel == 2 && UIAssistant.main.GetCurrentPage() == "LevelList" && !Shown("UI/ForbidClick"));
		Assert.Equal(Find(Buttons + "2").transform.position, Find("UI/Map/LevelMap/CommonHouse/Player").transform.position);
		Assert.Empty(Engine.Errors);

		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown(nextButton) && Answered("RequestCheckVersion", 2));
		Settle();
		Click(nextButton);
		Until(() => InGame() && UIAssistant.main.GetCurrentPage() == "LevelList");
	}

	[Fact]
	public void AnOldBuildShowsTheUpdateDialogWhoseButtonOpensTheStore()
	{
		// A minimum build of 2 makes the running build count as old.
		server.Settings.minBuild = 2;
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown("Canvas/UpdateDialog"));
		Click("Canvas/UpdateDialog/Update");
		Assert.Equal("market://details?id=" + Application.bundleIdentifier, Application.OpenedUrls.Last());
	}

	[Fact]
	public void ANewLevelVersionReplacesTheLevels()
	{
		// Raising the server's version and emptying the loaded levels makes the splash download
		// the v2 set, which has only levels 1 and 2, a six-cell-wide level 1, and its version
		// saved in PlayerPrefs.
		server.Settings.levelVersion = "v2";
		LoadLevelData.allLevel.Clear();
		Splash();
		Until(() => LoadLevelData.allLevel.Count > 0);
		Assert.Equal(new[] { 1, 2 }, LoadLevelData.allLevel.Keys.OrderBy(k => k));
		Assert.Equal(6, LoadLevelData.allLevel[1].width);
		Assert.Equal("v2", PlayerPrefs.GetString("levelVersion"));

		// The next version's download fails (the server has no bundles for it yet); a later start fetches it.
		server.Settings.levelVersion = "v3";
		// The server has no level set for v3 yet, so this start's download fails.
		Restart();
		// A deep copy keeps v2 untouched, and the 333 then proves that the next start loaded v3.
		GameServer.LevelVersion v3 = new GameServer.LevelVersion { levels = (Newtonsoft.Json.Linq.JArray)server.Settings.levelVersions["v2"].levels.DeepClone() };
		v3.levels[0]["firstStarScore"] = 333;
		server.Settings.levelVersions["v3"] = v3;
		Restart();
		Until(() => LoadLevelData.allLevel.Count > 0);
		Assert.Equal(333, LoadLevelData.allLevel[1].firstStarScore);
	}

	/// <summary>
	/// Resets the engine, registers the scenes and empties the loaded levels, so the splash must
	/// fetch them again.
	/// </summary>
	void Restart()
	{
		Engine.Reset();
		Scenes.Register();
		LoadLevelData.allLevel.Clear();
		Splash();
	}

	// The Oppo SDK answers the callbacks it is asked with: the account's token and id, and its user info.
	[Fact]
	public void TheOppoSdkAnswersTheUserInfoItIsAskedFor()
	{
		// Both callbacks only set flags; once both have run, the user info must hold the test
		// account's token and id.
		SplashScene.sdk = SDKCenter.SDKType.OppoSDK;
		Splash();
		bool token = false, user = false;
		SDKCenter.Instance.SDKGetUserInfo(() => token = true, null);
		((OppoSDK)SDKCenter.Instance.SDK).GetSnsUserInfo(() => user = true, null);
		Until(() => token && user);
		OppoSDK.OppoUserInfo info = (OppoSDK.OppoUserInfo)SDKCenter.Instance.GetUserInfo();
		Assert.Equal(("token-guest-0001", "guest-0001"), (info.token, info.ssoid));
	}

	[Fact]
	public void AccountTransferByCodeTakesOverThatAccount()
	{
		Game();
		Click("UI/Map/AccountTransferButton");
		// Send stays disabled until a code is entered.
		Assert.False(Find("UI/AccountTransfer/Send").GetComponent<Button>().interactable);
		// The target account is looked up on the server by the code typed below. After Send, the
		// local user id switches to it, the code lands in the local profile and the HuId is added
		// to that server user.
		GameServer.User other = server.FindUserByUniqueCode("LILY9001");
		Find("UI/AccountTransfer/UniqueCode").GetComponent<InputField>().text = "LILY9001";
		Find("UI/AccountTransfer/HuId").GetComponent<InputField>().text = "Setting_Playername";
		Click("UI/AccountTransfer/Send");
		Until(() => PopUserManager.main.popUser.userId == other.userId);
		Assert.Equal("LILY9001", ProfileAssistant.main.local_profile.unique_Code);
		Assert.Contains("Setting_Playername", server.FindUser(other.userId).huIds);
		Until(() => LevelMap.main.currentLevel == other.maxLevel && UIAssistant.main.GetCurrentPage() == "LevelList");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FeedbackNeedsAValidEmailAndReachesTheServer()
	{
		Game();
		Click("UI/Map/FeedbackButton");
		Button send = Find("UI/Feedback/Send").GetComponent<Button>();
		Find("UI/Feedback/Content").GetComponent<InputField>().text = "The third level is too hard";
		// An address with no dot after the at sign leaves Send disabled, while the full one below
		// enables it.
		Find("UI/Feedback/Email").GetComponent<InputField>().text = "player@example";
		Assert.False(send.interactable);
		Find("UI/Feedback/Email").GetComponent<InputField>().text = "player@example.com";
		Click("UI/Feedback/Send");
		Until(() => server.Feedbacks.Length == 1);
		Assert.Equal("The third level is too hard", server.Feedbacks[0].content);
		Assert.Equal(PopUserManager.main.popUser.userId, server.Feedbacks[0].userId);
	}

	[Fact]
	public void AStoppedServerSendsTheRequestDownItsFailurePath()
	{
		Game();
		// With the server stopped, sending ends on the NetOff page and nothing is stored.
		server.Stop();
		Click("UI/Map/FeedbackButton");
		Find("UI/Feedback/Content").GetComponent<InputField>().text = "Hello";
		Find("UI/Feedback/Email").GetComponent<InputField>().text = "player@example.com";
		Click("UI/Feedback/Send");
		Until(() => Shown("UI/NetOff"));
		Assert.Empty(server.Feedbacks);
	}
}
