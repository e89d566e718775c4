/*
 * Runs the game through its real scenes to check the prize wheel and the rewarded ads against the
 * server object the base test holds. Each test starts with Game, which logs in as a guest and
 * waits for the Game scene and the Midas info reply. Helpers then click UI paths and poll with
 * Until. Spin captures the server's prize reply through the socket's success event, and AdForALife
 * compares the server user's ads count before and after an ad.
 */
using System.Linq;
using PopFish;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J20–J21: the wheel and the ads.
public class WheelTests : GameTest
{
	void Game()
	{
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown("Canvas/StartButton") && SpineSDKUserMgr.main.isLoggedin);
		Settle();
		Click("Canvas/StartButton/Guest");
		Until(() => SceneManager.GetActiveScene().name == "Game" && Answered("RequestMidasInfo"));
		Settle();
	}

	static bool Pulsing { get { return Find("UI/Map/WheelButton").GetComponent<Animation>().isPlaying; } }

	// The icons of an item flying from UIMain to the bag.
	static int Icons(string item) { return Find("UI/UIMain").transform.Cast<Transform>().Count(t => t.name == "Icon_" + item + "(Clone)"); }

	// Opens the wheel and spins it once it runs at full speed; the prize the server's reply names.
	PopUserWithDeltaItem Spin()
	{
		PopUserWithDeltaItem prize = null;
		// Replies of other types leave the captured prize as it is, so a later prize reply
		// replaces an earlier one.
		MySocket.main.SocketSuccess += (sender, e) => prize = e as PopUserWithDeltaItem ?? prize;
		Click("UI/Map/WheelButton");
		Until(() => Shown("UI/WheelPanel/Spin") && Find("UI/WheelPanel/Spin").GetComponent<Button>().interactable);
		Click("UI/WheelPanel/Spin");
		// Stops on the prize or on the NetOff panel, so a refused spin returns null.
		Until(() => prize != null || Shown("UI/NetOff"));
		return prize;
	}

	public override void Dispose()
	{
		// The callbacks are static, so resetting them to no-ops keeps one test's handlers from
		// reaching the next test.
		Wheel.OnReachMaxSpeed = () => {};
		Wheel.OnSlowDownToEnd = () => {};
		base.Dispose();
	}

	[Fact]
	public void J20_TheWheelStopsOnTheServersPrizeWhichClaimFliesToTheBag()
	{
		Game();
		Click("UI/Map/WheelButton");
		Until(() => UIAssistant.main.GetCurrentPage() == "WheelPanel");
		Click("UI/WheelPanel/Close");
		Until(() => Shown("UI/Map"));
		Assert.True(Pulsing);
		var change = Spin().itemChange.Single();
		WheelItem won = PopSettingAssistant.main.wheelItems.Single(w => w.itemType == int.Parse(change.Key));
		Assert.Equal(won.itemCount, change.Value);
		Until(() => Shown("UI/WheelPanel/ClaimPanel"));
		float stop = Find("UI/WheelPanel/Wheel").GetComponent<Animation>()["Wheel"].time;
		// Maps the stop time to a sector id by scaling the fraction of WheelPages.Turn to six
		// sectors and adding one. For example, a stop at 0.4 of Turn gives (int)2.4 + 1 = 3.
		Assert.Equal(won.wheelId, (int)(stop / WheelPages.Turn * 6) + 1);
		string item = ((ItemType)won.itemType).ConvertItemTypeString();
		Assert.Equal(won.itemCount, ProfileAssistant.main.local_profile[item]);

		Click("UI/WheelPanel/ClaimPanel/Claim");
		// Counted right after Claim, while the icons are still on screen, so there is one icon per
		// item won; the next wait lasts until they have all gone.
		Assert.Equal(won.itemCount, Icons(item));
		Until(() => Shown("UI/Map") && Icons(item) == 0);
		Assert.False(Pulsing);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J20_TheAdDoublesThePrize()
	{
		Game();
		var change = Spin().itemChange.Single();
		string item = ((ItemType)int.Parse(change.Key)).ConvertItemTypeString();
		Until(() => Shown("UI/WheelPanel/ClaimPanel"));
		Click("UI/WheelPanel/ClaimPanel/ShowAds");
		// The ad doubles the prize, so the icons reach twice the amount won.
		Until(() => Icons(item) == 2 * change.Value);
		Assert.Equal(2 * change.Value, ProfileAssistant.main.local_profile[item]);
		Assert.Equal(2, server.FindUser(PopUserManager.main.popUser.userId).adsRemainingToday);
		Assert.Empty(Engine.Errors);
	}

	// Watches the ad of the map's ad button; the user's ads left on the server after it.
	int AdForALife()
	{
		int left = server.FindUser(PopUserManager.main.popUser.userId).adsRemainingToday;
		Click("UI/Map/AdsGold/AdsGoldButton");
		// Waits for the server's count to drop and for the LevelList page, so the returned left -
		// 1 matches the server.
		Until(() => server.FindUser(PopUserManager.main.popUser.userId).adsRemainingToday < left && UIAssistant.main.GetCurrentPage() == "LevelList");
		Settle();
		return left - 1;
	}

	[Fact]
	public void J21_AnAdGivesALife()
	{
		server.Settings.newUser.stamina = 1;
		Game();
		Assert.Equal(1, LiveSystemAssistant.lives);
		Assert.Equal(2, AdForALife());
		Assert.Equal(2, LiveSystemAssistant.lives);
		Assert.Equal(2, (int)server.FindUser(PopUserManager.main.popUser.userId).stamina);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithNoAdsLeftTheAdButtonIsOffAndTheWheelsAdIsRefused()
	{
		server.Settings.newUser.stamina = 1;
		Game();
		// Watches ads until none are left. Lives go from 1 to 4, so each ad adds one life.
		while (AdForALife() > 0) {}
		Until(() => !Shown("UI/Map/AdsGold/AdsGoldButton"));
		Assert.Equal(4, LiveSystemAssistant.lives);
		// Once the ads are used up, lastAdsTime lies in the future.
		Assert.True(PopUserManager.main.popUser.lastAdsTime > PopUtils.GetCurrentTimeInMillis());

		var change = Spin().itemChange.Single();
		Until(() => Shown("UI/WheelPanel/ClaimPanel"));
		Click("UI/WheelPanel/ClaimPanel/ShowAds");
		Until(() => Shown("UI/NetOff"));
		// Only WheelPanel among these pages stays shown, under NetOff, after the ad is refused.
		Assert.Equal(new[] { "WheelPanel" }, new[] { "WheelPanel", "Store", "AccountTransfer", "Feedback", "Map" }.Where(p => Shown("UI/" + p)));
		Assert.False(Find("UI/WheelPanel/ClaimPanel/ShowAds").GetComponent<Button>().interactable);
		Assert.Equal(change.Value, ProfileAssistant.main.local_profile[((ItemType)int.Parse(change.Key)).ConvertItemTypeString()]);
	}

	[Fact]
	public void TheNextSpinWaitsForTheNextMidnightEvenWhenTheLocalRecordIsStale()
	{
		Game();
		Spin();
		Until(() => Shown("UI/WheelPanel/ClaimPanel"));
		GameServer.User user = server.FindUser(PopUserManager.main.popUser.userId);
		long now = PopUtils.GetCurrentTimeInMillis(), day = 86400000L;
		Assert.InRange(user.nextWheelTime, now + 1, now + day);
		// The next spin falls on a local midnight. With timeZone 8, nextWheelTime plus 8 hours
		// must be a whole number of days.
		Assert.Equal(0, (user.nextWheelTime + user.timeZone * 3600000L) % day);
		Click("UI/WheelPanel/ClaimPanel/Claim");
		Until(() => Shown("UI/Map"));
		Click("UI/Map/WheelButton");
		Until(() => Shown("UI/WheelPanel/Disable"));
		Assert.False(Find("UI/WheelPanel/Spin").GetComponent<Button>().interactable);

		Click("UI/WheelPanel/Close");
		// Clearing only the local record lets the client try a spin. The server refuses it, so
		// Spin returns null and the server user is left unchanged.
		PopUserManager.main.popUser.nextWheelTime = 0;
		Assert.Null(Spin());
		Assert.Equivalent(user, server.FindUser(user.userId));
	}

	[Fact]
	public void ATemporaryUserCannotSpin()
	{
		Game();
		SpineSDKUserMgr.main.isLoggedin = true;
		// Swaps in a fresh PopUser built from huId while still logged in, so the wheel opens
		// disabled and the button stops pulsing.
		PopUserManager.main.popUser = new PopUser(SpineSDKUserMgr.huId);
		Click("UI/Map/WheelButton");
		Until(() => Shown("UI/WheelPanel/Disable"));
		Assert.False(Find("UI/WheelPanel/Spin").GetComponent<Button>().interactable);
		Click("UI/WheelPanel/Close");
		Until(() => Shown("UI/Map"));
		Assert.False(Pulsing);
	}
}
