/*
 * Tests spending diamonds and buying diamond packs, each starting a new user with a chosen diamond
 * count on a chosen channel. Enter logs in through the splash with longer waits, and Store also
 * opens the store page. Checks compare the local profile, whose "seed" holds the diamonds, with
 * the server's record read through User. Billing.AnswerPaidForTest decides whether pay answers
 * come back paid. Dispose sets it back to unpaid after every test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Method = PopSettingAssistant.PayMethod;

// J30–J32: diamonds spent on lives, moves and items; diamond packs by each pay method and channel; the store page.
public class StoreTests : GameTest
{
	/// <summary>
	/// The first diamond pack's product id, which PurchaseIAP receives for each pay method.
	/// </summary>
	const string Pack1 = "com.jallaza.pub.pops01";

	public override void Dispose()
	{
		Billing.AnswerPaidForTest(false);
		base.Dispose();
	}

	// Logs in through the channel as a new user with these diamonds and opens the store.
	void Store(int diamonds, SDKCenter.SDKType sdk = SDKCenter.SDKType.YSDK)
	{
		Enter(diamonds, sdk);
		Click("UI/Map/StoreButton");
	}

	void Enter(int diamonds, SDKCenter.SDKType sdk = SDKCenter.SDKType.YSDK)
	{
		// Every new user gets this many diamonds, so the count must be set before the login
		// creates the user.
		server.Settings.newUser.diamond = diamonds;
		SplashScene.sdk = sdk;
		SceneManager.LoadScene("SplashScene");
		// A busy machine may take long to log in.
		Until(() => Shown("Canvas/StartButton") && SpineSDKUserMgr.main.isLoggedin && Answered("RequestGetFriendsNew"), 60);
		Settle();
		Click("Canvas/StartButton/Start");
		Until(() => Shown("UI/Map"), 60);
		Settle();
	}

	GameServer.User User() { return server.FindUser(PopUserManager.main.popUser.userId); }
	static UserProfile Profile { get { return ProfileAssistant.main.local_profile; } }
	static string Label(string path) { return Find("UI/Store/" + path).GetComponent<Text>().text; }

	[Fact]
	public void DiamondsBuyAnItemAndTheCountersChange()
	{
		// A brush costs 8 here: 20 diamonds fall to 12 on the profile, the label and the server,
		// which also records one item of type 15.
		Store(20);
		Find("UI/Store/Tabs/Item").GetComponent<Toggle>().isOn = true;
		Click("UI/Store/ItemPanel/brush/Buy");
		Until(() => Profile["brush"] == 1 && UIAssistant.main.GetCurrentPage() == "Store");
		Assert.Equal(12, Profile["seed"]);
		Assert.Equal("1", Label("ItemPanel/brush/Count"));
		Assert.Equal("12", Label("Diamonds"));
		Assert.Equal(12, User().diamond);
		Assert.Equal(1, User().items.Single(i => i.itemType == 15).itemCount);
		Assert.Empty(Engine.Errors);
	}

	// A life bought on NotEnoughLives; moves bought on YouLose, with which the lost level plays on.
	[Theory]
	[InlineData("live")]
	[InlineData("move")]
	public void DiamondsBuyALifeWhenNoneIsLeftAndMovesWhenALevelIsLost(string id)
	{
		Enter(20);
		if (id == "live")
		{
			// With no lives, level 1's button opens NotEnoughLives, and its Buy refills the lives
			// to 5.
			LiveSystemAssistant.lives = 0;
			Click("UI/Map/LevelMap/CommonHouse/Buttons/1");
			Until(() => Shown("UI/NotEnoughLives/Buy"));
			Click("UI/NotEnoughLives/Buy");
			Until(() => LiveSystemAssistant.lives == 5);
		}
		else
		{
			((CommonHouseImp)HouseManager.main.GetCurrentHouse()).all[1] = JsonUtility.FromJson<LevelProfile>(PlayTests.Level(1, "{\"elementId\":2,\"requireNum\":9}", 100, "", "GBYB", "BYGY", "RRGR"));
			Click("UI/Map/LevelMap/CommonHouse/Buttons/1");
			Until(() => Shown("UI/LevelSelectedPopup/Play"));
			Click("UI/LevelSelectedPopup/Play");
			Until(() => PopSessionAssistant.main.isPlaying && PopSessionAssistant.main.CanIWait());
			// The level needs 9 reds but its single move crushes 3, so it is lost and YouLose
			// offers Continue. The moves bought there leave 5 moves.
			PlayTests.Drag(2, 0, 3, 0);
			Until(() => Shown("UI/YouLose/Continue"));
			Click("UI/YouLose/Continue");
			Until(() => UIAssistant.main.GetCurrentPage() == "Field" && PopSessionAssistant.main.isPlaying);
			Assert.Equal(5, PopSessionAssistant.main.movesCount);
		}
		// Either purchase costs the item's coinNum, and the profile must match the server.
		Assert.Equal(20 - BerryStoreAssistant.main.GetItemByID(id).coinNum, User().diamond);
		Assert.Equal(User().diamond, Profile["seed"]);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("live")]
	[InlineData("move")]
	[InlineData("rainbow")]
	public void TooFewDiamondsOpenTheStoreWithItsTip(string id)
	{
		Store(5);
		Click("UI/Store/Close");
		// Lives at 0 keep a life purchase possible, so each id fails only on its price against 5
		// diamonds.
		LiveSystemAssistant.lives = 0;
		StorePages.Buy(id);
		Settle();
		Assert.Equal("Store", UIAssistant.main.GetCurrentPage());
		Assert.Equal("Tips_not_enough_diamond", Find("UI/Tips/Text").GetComponent<Text>().text);
		Assert.True(Shown("UI/Tips"));
		Assert.Equal(5, User().diamond);
	}

	[Fact]
	public void FullLivesBuyNoLives()
	{
		Store(20);
		// With lives at the limit, Purchase returns -2 and no NetWaiting is shown.
		Profile["live"] = LiveSystemAssistant.getLivesLimit();
		Assert.Equal(-2, BerryStoreAssistant.main.Purchase(12, "live", 5));
		Assert.False(Shown("UI/NetWaiting"));
	}

	[Fact]
	public void TheServerRefusesWhatItsDiamondsDoNotPay()
	{
		Store(0);
		// The profile claims 50 diamonds while the server user has none. The server refuses,
		// NetOff shows, and the profile's brush count and diamonds stay unchanged.
		Profile["seed"] = 50;
		StorePages.Buy("brush");
		Until(() => Shown("UI/NetOff"));
		Assert.Equal(0, Profile["brush"]);
		Assert.Equal(50, Profile["seed"]);
		Assert.Empty(User().items);
	}

	[Fact]
	public void TheTabsSwitchAndThePacksShowPricesAndUnlimitedLives()
	{
		Store(0);
		Assert.True(Shown("UI/Store/GoldPanel"));
		Assert.Equal("¥ 6.00", Label("GoldPanel/Pack1/Buy/Price"));
		Assert.Equal("¥ 648.00", Label("GoldPanel/Pack6/Buy/Price"));
		Assert.Equal("", Label("GoldPanel/Pack1/UnlimitedLife"));
		Assert.Equal("24h", Label("GoldPanel/Pack5/UnlimitedLife"));
		Find("UI/Store/Tabs/Gift").GetComponent<Toggle>().isOn = true;
		Assert.True(Shown("UI/Store/GiftPanel"));
		Assert.False(Shown("UI/Store/GoldPanel"));
		Find("UI/Store/Tabs/Item").GetComponent<Toggle>().isOn = true;
		Assert.True(Shown("UI/Store/ItemPanel"));
		Assert.False(Shown("UI/Store/GiftPanel"));
		// Turning Gold back on turns the Item toggle off, so the tabs act as one group with a
		// single panel shown.
		Find("UI/Store/Tabs/Gold").GetComponent<Toggle>().isOn = true;
		Assert.True(Shown("UI/Store/GoldPanel") && !Shown("UI/Store/ItemPanel"));
		Assert.False(Find("UI/Store/Tabs/Item").GetComponent<Toggle>().isOn);
	}

	// The channel's pack: its order is started (none for Vivo), its pay answers unpaid, nothing is granted.
	[Theory]
	[InlineData(SDKCenter.SDKType.YSDK, "RequestMidasPayStart")]
	[InlineData(SDKCenter.SDKType.OppoSDK, "RequestOppoStart")]
	[InlineData(SDKCenter.SDKType.VivoSDK, null)]
	[InlineData(SDKCenter.SDKType.MeiZu, "RequestMeizuStart")]
	public void APackByEachChannelEndsUnpaid(SDKCenter.SDKType sdk, string start)
	{
		Store(0, sdk);
		Click("UI/Store/GoldPanel/Pack1/Buy");
		Settle();
		Settle();
		// A channel with no start request (null) skips this check. For every channel the order
		// price stays 0, no completion or second pay info is answered, and no diamonds arrive.
		if (start != null) Assert.True(Answered(start));
		Assert.Equal(0, OppoSDK.OppoOrderAssistant.priceInt);
		Assert.False(Answered("RequestOppoComplete") || Answered("RequestMidasInfo", 2));
		Assert.Equal(0, Profile["seed"]);
		Assert.Equal(0, User().diamond);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void APaidOppoPackBringsItsDiamondsToTheProfile()
	{
		// Paid answers are on before login, so Pack1 brings 30 diamonds to both the profile and
		// the server.
		Billing.AnswerPaidForTest(true);
		Store(0, SDKCenter.SDKType.OppoSDK);
		Click("UI/Store/GoldPanel/Pack1/Buy");
		Until(() => Profile["seed"] == 30);
		Assert.Equal(30, User().diamond);
		Assert.Empty(Engine.Errors);
	}

	// BerryStoreAssistant.PurchaseIAP: only a paid answer syncs; the Spine checkout never pays.
	[Theory]
	[InlineData(Method.Spine, true, false)]
	[InlineData(Method.AliPay, false, false)]
	[InlineData(Method.AliPay, true, true)]
	[InlineData(Method.WeChat, false, false)]
	[InlineData(Method.HersWeChat, false, false)]
	[InlineData(Method.Google, false, false)]
	public void APackByEachPayMethodSyncsOnlyWhenPaid(Method method, bool paid, bool synced)
	{
		Store(0);
		// Set after login so only this purchase is affected; the callbacks record how PurchaseIAP
		// ended, and Until waits for either one.
		Billing.AnswerPaidForTest(paid);
		bool? outcome = null;
		BerryStoreAssistant.main.onPurchaseIAPSuccess = () => outcome = true;
		BerryStoreAssistant.main.onPurchaseIAPFailed = () => outcome = false;
		BerryStoreAssistant.main.PurchaseIAP(Pack1, method);
		Until(() => outcome.HasValue);
		Assert.Equal(synced, outcome.Value);
		Assert.Equal(0, User().diamond);
	}
}
