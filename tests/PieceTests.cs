using System.Collections.Generic;
using System.Linq;
using PopFish;
using UnityEngine;
using Xunit;

// J14: the board pieces (blocks, appendixes, special chips) take their hits, leave and count; ice
// spreads, time bombs count down, toys fall to their exit; and the rules of the board they rest on.
public class PieceTests : MapTest
{
	static PopSessionAssistant Session { get { return PopSessionAssistant.main; } }

	// Plays a test level 1 from the map: rows from the top, cells split by spaces: a cube's colour
	// letter (R G B Y P), '.' an empty cell, '_' no cell, or an element id; "+id" adds an appendix.
	// Extra JSON overrides the rest (a generator's refill is purple).
	void Play(string goals, string extra, params string[] rows)
	{
		Game();
		string[] cells = string.Join(" ", rows).Split(' ');
		var layers = new Dictionary<string, int[]>();
		foreach (string name in new[] { "chip", "block", "appendix" }) layers[name] = new int[cells.Length];
		for (int i = 0; i < cells.Length; i++)
		{
			string[] parts = cells[i].Split('+');
			if (parts.Length > 1) layers["appendix"][i] = int.Parse(parts[1]);
			int id = "RGBYP".IndexOf(parts[0][0]) + 2;
			if (id < 2 && !int.TryParse(parts[0], out id)) continue;
			layers[id > 7 && PopSessionAssistant.GetElementData(id).category == ElementCategory.Blocks ? "block" : "chip"][i] = id;
		}
		string level = "{\"level\":1,\"width\":" + rows[0].Split(' ').Length + ",\"height\":" + rows.Length + ",\"targets\":[4],\"goals\":[" + goals
			+ "],\"moves\":10,\"firstStarScore\":20,\"chipCount\":5,\"realChipColorCount\":1,\"colorInitWeights\":[1,1,1,1,1],\"chipWeights\":[0,0,0,0,1]"
			+ ",\"chipTurnFilters\":[-1,-1,-1,-1,-1],\"generator2ChipWeights\":[0,0,1,0,0],\"slot\":[" + string.Join(",", cells.Select(c => c == "_" ? "false" : "true")) + "]"
			+ string.Concat(layers.Select(l => ",\"" + l.Key + "\":[" + string.Join(",", l.Value) + "]")) + extra + "}";
		((CommonHouseImp)HouseManager.main.GetCurrentHouse()).all[1] = JsonUtility.FromJson<LevelProfile>(level);
		Click(Buttons + "1");
		Until(() => Shown("UI/LevelSelectedPopup/Play"));
		Click("UI/LevelSelectedPopup/Play");
		Until(() => UIAssistant.main.GetCurrentPage() == "Field" && Session.isPlaying && Session.CanIWait());
	}

	const string Top = "G B Y B", Goal = "{\"elementId\":2,\"requireNum\":99}";

	// The move turns the bottom row into RRR G: a piece in the line or beside it (blocks, appendixes
	// and chips: those that a crush beside them reaches) takes one hit, leaves on its last and counts.
	[Theory]
	[InlineData("B 30 G Y", "R R G R", 30, 1, false, "")]
	[InlineData("B 20 G Y", "R R G R", 20, 1, false, "")]
	[InlineData("B 21 G Y", "R R G R", 20, 0, true, "")]
	[InlineData("B 241 G Y", "R R G R", 241, 1, true, "")]
	[InlineData("B 31 G Y", "R R G R", 31, 1, false, ",\"chipWeights\":[1,0,0,0,0]")]
	[InlineData("B 31 G Y", "R R G R", 31, 0, true, "")]
	[InlineData("32 33 33 Y", "R R G R", 32, 0, false, ",\"mutiple\":[0,0,0,0,4,4,4]")]
	[InlineData("B Y G Y", "R R+40 G R", 40, 1, false, "")]
	[InlineData("B Y+40 G Y", "R R G R", 40, 0, true, "")]
	[InlineData("B Y G Y", "R R+41 G R", 41, 1, false, "")]
	[InlineData("B Y+41 G Y", "R R G R", 41, 0, true, "")]
	[InlineData("B Y+42 G Y", "R R G R", 42, 1, false, "")]
	[InlineData("B Y G B", "R R+43 G R", 42, 0, true, "")]
	[InlineData("B 8 G Y", "R R G R", 8, 1, false, "")]
	[InlineData("B 9 G Y", "R R G R", 8, 0, true, "")]
	[InlineData("B 14 G Y", "R R G R", 14, 1, false, "")]
	[InlineData("B 131 G Y", "R R G R", 130, 1, false, "")]
	[InlineData("B 11 G Y", "R R G R", 11, 0, true, "")]
	[InlineData("B 15 G Y", "R R G R", 15, 0, true, "")]
	[InlineData("B Y G Y", "R 111 G R", 110, 1, false, "")]
	[InlineData("B Y G Y", "R 141 G R", 140, 1, false, "")]
	public void APieceInTheLineOrBesideItTakesItsHitLeavesOnItsLastAndCounts(string middle, string bottom, int id, int collected, bool left, string extra)
	{
		Play(Goal, extra, Top, middle, bottom);
		PlayTests.Drag(2, 0, 3, 0);
		Assert.Equal(collected, Session.FindCollectedTargetNum(id, true));
		Assert.Equal(left, FieldAssistant.GetFieldElementNum(id, true) > 0);
		Assert.Equal(9, Session.movesCount);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void IceSpreadsToANeighbourAfterAMoveThatCrushedNoIce()
	{
		Play(Goal, "", "30 B Y B", "B Y G Y", "R R G R");
		PlayTests.Drag(2, 0, 3, 0);
		Assert.Equal(2, FieldAssistant.GetFieldElementNum(30, false));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ATimeBombAtZeroLosesTheLevel()
	{
		Play(Goal, ",\"timeBombCountDown\":1", "G B 144 B", "B Y G Y", "R R G R");
		PlayTests.Drag(2, 0, 3, 0);
		Assert.Equal("YouLose", UIAssistant.main.GetCurrentPage());
		Assert.Equal(9, Session.movesCount);
		Assert.Empty(Engine.Errors);
	}

	// The toy falls to its exit and counts; the special generator above drops the next while the goal
	// asks for more, and the level is won.
	[Fact]
	public void ToysLeaveAtTheirExitAndTheSpecialGeneratorDropsThemWhileNeeded()
	{
		Play("{\"elementId\":15,\"requireNum\":2}", ",\"specialGenerator\":[0,15],\"toyExit\":[0,0,0,0,0,0,0,0,0,true]", "G . Y B", "B 15 G Y", "R R G R");
		PlayTests.Drag(2, 0, 3, 0);
		Until(() => UIAssistant.main.GetCurrentPage() == "YouWin");
		Assert.Equal(2, Session.FindCollectedTargetNum(15, false));
		Assert.Empty(Engine.Errors);
	}

	// A cat box breaks only by forced hits (the Drill's), a level each.
	[Fact]
	public void ACatBoxTakesAForcedHitALevel()
	{
		server.Settings.newUser.items.Add(new GameServer.Item { itemType = (int)ItemType.Drill, itemCount = 2 });
		Play(Goal, "", Top, "B 12 G Y", "R R G R");
		for (int drills = 1; drills <= 2; drills++)
		{
			BoosterTests.Use("Drill", 1, 1);
			Until(() => UIAssistant.main.GetCurrentPage() == "Field" && Session.CanIWait());
			Assert.Equal(drills - 1, Session.FindCollectedTargetNum(11, true));
			Assert.Equal(2 - drills, FieldAssistant.GetFieldElementNum(11, true));
		}
		Assert.Empty(Engine.Errors);
	}

	// The board the level starts with settles along its cells' gravity (2: up, 1: left), through
	// teleports (a cell's id y * width + x, y from the top), and refills from generators of type 2.
	[Theory]
	[InlineData(",\"gravity\":[2,2,2,2,2,2,2,2,2,2,2,2]", "RYYB/RG../....")]
	[InlineData(",\"gravity\":[1,1,1,1,1,1,1,1,1,1,1,1]", "YB../RY../RG..")]
	[InlineData(",\"teleport\":[0,0,0,0,0,0,0,0,2]", "..../.YRR/.GYB")]
	[InlineData(",\"generator\":[0,0,2]", "..B./RYBB/RGYB")]
	public void TheBoardFallsAlongItsGravityAndTeleportsAndRefills(string extra, string board)
	{
		Play(Goal, extra, ". Y . B", "R . Y .", "R G . .");
		Assert.Equal(board, PlayTests.Board());
		Assert.Empty(Engine.Errors);
	}
}
