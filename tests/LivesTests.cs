/*
 * Tests the lives count that LiveSystemAssistant keeps: lives burnt and refilled by time, lives
 * worked out from the stamina and stamina time the server holds, unlimited mode with its map icon,
 * and the bag's stamina item. The refill period is a static that all tests share, so it is read
 * once when the class loads and put back in Dispose before the base teardown.
 */
using System;
using PopFish;
using UnityEngine;
using Xunit;

// J18–J19: lives (burn, refill by time, unlimited mode, the lives icon) and the stamina item of the bag.
public class LivesTests : MapTest
{
	static readonly TimeSpan period = LiveSystemAssistant.refilling_time;

	public override void Dispose()
	{
		LiveSystemAssistant.refilling_time = period;
		base.Dispose();
	}

	static int Lives { get { return LiveSystemAssistant.lives; } }

	[Fact]
	public void ALifeComesBackAfterTheRefillTimeOneAtATimeUpToTheLimit()
	{
		LiveSystemAssistant.refilling_time = TimeSpan.FromSeconds(1);
		Game();
		LiveSystemAssistant.BurnLive();
		LiveSystemAssistant.BurnLive();
		Assert.Equal(3, Lives);
		float burnt = Time.time;
		Until(() => Lives == 4);
		Assert.True(Time.time - burnt >= 1f);
		// Still four after another 0.3 s: the second life waits out its own period and does not
		// come back with the first.
		Engine.Run(0.3f);
		Assert.Equal(4, Lives);
		Until(() => Lives == 5);
		// Another 1.5 s, longer than a period, passes with no sixth life, and the user's stamina
		// agrees: five is the cap.
		DateTime later = DateTime.Now.AddSeconds(1.5);
		Until(() => DateTime.Now > later);
		Assert.Equal(5, Lives);
		Assert.Equal(5, PopUserManager.main.popUser.stamina);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LivesTheServerHoldsGrowByTheTimeSinceTheirStaminaTime()
	{
		long now = PopUtils.GetCurrentTimeInMillis();
		// Stamina 2.25, stamped 45 minutes ago, grows to three whole lives, and the part of a life
		// still owed puts the next one about 7.5 minutes off; the range leaves slack for rounding.
		Account("\"stamina\":2.25,\"staminaTime\":" + (now - 45 * 60000));
		Game();
		Assert.Equal(3, Lives);
		double next = (ProfileAssistant.main.local_profile.next_live_time - now.ConvertLongDateTime()).TotalMinutes;
		Assert.InRange(next, 7.4, 7.6);
	}

	[Fact]
	public void UnlimitedTimeSwitchesTheIconAndCostsNoLife()
	{
		// Set in the server's settings for a new user, so the account the login creates carries an
		// unlimited time an hour ahead.
		server.Settings.newUser.unlimitedStamiaTime = PopUtils.GetCurrentTimeInMillis() + 3600000;
		Game();
		Assert.Equal(LiveSystemAssistant.Mode.Unlimite, LiveSystemAssistant.main.currentMode);
		Assert.True(Shown("UI/Map/Lives/Unlimited"));
		Assert.False(Shown("UI/Map/Lives/Count"));
		LiveSystemAssistant.BurnLive();
		Assert.Equal(5, Lives);

		// Ending the unlimited time on the client takes effect at the next frame: the icon swaps
		// back and burns count again.
		PopUserManager.main.popUser.unlimitedStamiaTime = PopUtils.GetCurrentTimeInMillis();
		Engine.Frame();
		Assert.True(Shown("UI/Map/Lives/Count"));
		Assert.False(Shown("UI/Map/Lives/Unlimited"));
		LiveSystemAssistant.BurnLive();
		Assert.Equal(4, Lives);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AStaminaItemGivesALifeAndItsUseGoesWithTheBackgroundSync()
	{
		Account("\"items\":[{\"itemType\":4,\"itemCount\":1}]");
		Game();
		LiveSystemAssistant.BurnLive();
		Click("UI/Map/Bag");
		Assert.Equal("1", Label("UI/BagPage/Stamina/Count"));
		// After one burn, the item brings the lives from 4 back to 5, hides its emptied row and
		// queues its request in PopRequests.
		Click("UI/BagPage/Stamina/Use");
		Assert.Equal(5, Lives);
		Assert.False(Shown("UI/BagPage/Stamina"));
		Assert.Contains("PopUseStaminaItemRequest", PlayerPrefs.GetString("PopRequests"));

		// The background sync carries the queued request, so the server ends with no item and five
		// stamina, and the local queue empties.
		MySocket.main.Send(PopUserManager.main.GenerateSyncBackgroudData());
		Until(() => Answered("RequestSyncBackgroud"));
		Settle();
		GameServer.User user = server.FindUser(PopUserManager.main.popUser.userId);
		Assert.Equal(0, user.items.Find(i => i.itemType == 4).itemCount);
		Assert.Equal(5, user.stamina);
		Assert.Equal("[]", PlayerPrefs.GetString("PopRequests"));
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(1, 0, "Tips_Lives_Full")]
	[InlineData(0, 1, "Tips_No_Item")]
	public void AStaminaItemIsRefusedWithFullLivesOrNoneLeft(int items, int burnt, string tip)
	{
		// Both refusals leave the lives, the item count and the request queue as they were.
		Account("\"items\":[{\"itemType\":4,\"itemCount\":" + items + "}]");
		Game();
		for (int i = 0; i < burnt; i++) LiveSystemAssistant.BurnLive();
		Click("UI/Map/Bag");
		Click("UI/BagPage/Stamina/Use");
		Assert.Equal(tip, Label("UI/Tips/Text"));
		Assert.Equal(5 - burnt, Lives);
		Assert.Equal(items.ToString(), Label("UI/BagPage/Stamina/Count"));
		Assert.DoesNotContain("PopUseStaminaItemRequest", PlayerPrefs.GetString("PopRequests"));
	}
}
