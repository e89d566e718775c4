using System.Linq;
using System;
using PopFish;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J16: the boosters of the level's bar (Drill, Cleaner, Bucket, Brush), the bar per limitation, the Rainbow
// start booster chosen on the level's popup, and the cells a booster takes.
public class BoosterTests : MapTest
{
	static PopSessionAssistant Session { get { return PopSessionAssistant.main; } }
	static UserProfile Profile { get { return ProfileAssistant.main.local_profile; } }
	static string Page { get { return UIAssistant.main.GetCurrentPage(); } }

	// Level 1 as a test level: 9 red cubes to collect; a G over the B on the right, an empty cell on the left.
	static string Level(int limitation = 0)
	{
		return "{\"limitation\":" + limitation + "," + PlayTests.Level(30, "{\"elementId\":2,\"isGroup\":false,\"requireNum\":9}", 20, "", ".__G", "RRYB").Substring(1);
	}

	public override void Dispose()
	{
		SUBoosterButton.bag.Clear();
		base.Dispose();
	}

	// A new player with count of each booster logs in, opens level 1's popup (then chooses) and plays the level.
	void Play(int count, string level, Action choose = null)
	{
		foreach (ItemType type in new[] { ItemType.Rainbow, ItemType.Drill, ItemType.Cleaner, ItemType.Bucket, ItemType.Brush })
			server.Settings.newUser.items.Add(new GameServer.Item { itemType = (int)type, itemCount = count });
		Game();
		((CommonHouseImp)HouseManager.main.GetCurrentHouse()).all[1] = JsonUtility.FromJson<LevelProfile>(level);
		Click(Buttons + "1");
		Until(() => Shown("UI/LevelSelectedPopup/Play"));
		choose?.Invoke();
		Click("UI/LevelSelectedPopup/Play");
		Until(() => Page == "Field" && Session.isPlaying && Session.CanIWait());
	}

	// Opens the booster from the bar; once it waits for its tap, a finger taps the cell (x, y).
	internal static void Use(string booster, int x, int y)
	{
		Click("UI/Field/Boosters/" + booster);
		Assert.Equal(booster, Page);
		Settle();
		Vector3 at = Slot.GetSlot(x, y) ? Slot.GetSlot(x, y).transform.position : new Vector3(9, 9, 0);
		Input.Pointer(at, TouchPhase.Began);
		Engine.Frame();
		Input.Pointer(at, TouchPhase.Ended);
		Engine.Frame();
	}

	[Theory]
	[InlineData("Drill", 3, 0, null, ".__./RRYG", 10)]
	[InlineData("Cleaner", 3, 0, null, ".__./RRY.", 20)]
	[InlineData("Bucket", 0, 0, null, ".__G/..YB", 10)]
	[InlineData("Brush", 2, 0, "Blue", ".__G/RRBB", 0)]
	// A line the booster makes crushes once it hands the board back (the G then slides down).
	[InlineData("Brush", 2, 0, "Red", ".__./..GB", 30)]
	public void ABoosterWorksOnTheTappedCellSpendsOneAndQueuesItsUse(string booster, int x, int y, string color, string board, int score)
	{
		Play(1, Level());
		Use(booster, x, y);
		if (color != null)
		{
			Until(() => Page == "BoosterColorSelect");
			Click("UI/BoosterColorSelect/" + color);
		}
		Until(() => Page == "Field" && Session.CanIWait());
		Assert.Equal(board, PlayTests.Board());
		Assert.Equal(score, Session.score);
		ItemType type = (ItemType)Enum.Parse(typeof(ItemType), booster);
		Assert.Equal(0, Profile[type.ConvertItemTypeString()]);
		Assert.Equal("0", Find("UI/Field/Boosters/" + booster + "/Count").GetComponent<Text>().text);
		Assert.Matches("PopUseItemRequest\\W+data\\W+useItems\\W+" + (int)type + "\\W+1", PlayerPrefs.GetString("PopRequests"));
		Assert.True(ControlAssistant.main.enabled);
		Assert.Empty(Engine.Errors);
	}

	// A Time level's bar holds the Drill and the Brush only; with none owned a booster does not open.
	[Theory]
	[InlineData(0, "Drill,Cleaner,Bucket,Brush")]
	[InlineData(1, "Drill,Brush")]
	public void TheBarShowsTheBoostersOfTheLevelsLimitation_NoneOpensWithoutOne(int limitation, string shown)
	{
		Play(0, Level(limitation));
		foreach (string booster in new[] { "Drill", "Cleaner", "Bucket", "Brush" })
		{
			Assert.Equal(shown.Contains(booster), Shown("UI/Field/Boosters/" + booster));
			if (shown.Contains(booster))
				Click("UI/Field/Boosters/" + booster);
			Assert.Equal("Field", Page);
		}
		Assert.Empty(Engine.Errors);
	}

	// The booster waits for a cell it takes (not an empty cell, not off the board); Cancel leaves it unspent.
	[Fact]
	public void TheDrillWaitsForACellWithSomethingToHit_CancelLeavesItUnspent()
	{
		Play(1, Level());
		Use("Drill", 0, 1);
		Use("Drill", 9, 9);
		Settle();
		Assert.Equal("Drill", Page);
		Click("UI/Drill/Cancel");
		Assert.Equal("Field", Page);
		Assert.True(ControlAssistant.main.enabled);
		Assert.Equal(".__G/RRYB", PlayTests.Board());
		Assert.Equal(1, Profile["spoon"]);
		Assert.DoesNotContain("PopUseItemRequest", PlayerPrefs.GetString("PopRequests"));
	}

	// The Rainbow chosen on the popup (only when owned) goes with the start request and is spent as the
	// level starts; its logic then drops the colour bombs on the board.
	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void ARainbowStartBoosterIsChosenOnThePopupAndSpentAtTheStart(int count)
	{
		Play(count, Level(), () =>
		{
			Find("UI/LevelSelectedPopup/Rainbow").GetComponent<Toggle>().isOn = true;
			Assert.Equal(count == 1, Find("UI/LevelSelectedPopup/Rainbow").GetComponent<Toggle>().isOn);
		});
		Assert.Matches("PopStartLevelRequest\\W+data\\W+level\\W+1\\W+carryItems\\W+" + (count == 1 ? "11\\W+1" : "}"), PlayerPrefs.GetString("PopRequests"));
		Assert.Equal(0, Profile["rainbow"]);
		Assert.Empty(SUBoosterButton.bag);
		Assert.Equal(count, FieldAssistant.main.slotFolder.GetComponentsInChildren<SUBoosterRainbow>().Length);
		Settle();
		Assert.Equal(count, Slot.all.Values.Count(s => s.GetChip() && s.GetChip().name.StartsWith("RainbowHeart")));
		Assert.Empty(Engine.Errors);
	}

	// With every cube matching there is no cube to take a colour bomb: none is added, and the game goes on.
	[Fact]
	public async System.Threading.Tasks.Task NoColourBombIsAddedWhileEveryCubeIsMatching()
	{
		Play(0, Level());
		foreach (DestroyCube cube in UnityEngine.Object.FindObjectsOfType<DestroyCube>()) cube.matching = true;
		var add = System.Threading.Tasks.Task.Run(() => FieldAssistant.main.AddPowerup("RainbowHeart"));
		Assert.Same(add, await System.Threading.Tasks.Task.WhenAny(add, System.Threading.Tasks.Task.Delay(5000)));
		Assert.Null(await add);
	}
}
