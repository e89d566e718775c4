using System.Linq;
using PopFish;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J10–J13 and J17: playing a level (start, moves, win and lose, back to the map, the HUD), and the
// rules of the board they rest on (lines, fall and refill, chains).
public class PlayTests : GameTest
{
	static CommonHouseImp House { get { return (CommonHouseImp)HouseManager.main.GetCurrentHouse(); } }
	static PopSessionAssistant Session { get { return PopSessionAssistant.main; } }

	void Game()
	{
		// The base levels, not those an earlier test downloaded.
		Assets._Solsalor.Match_Tree_Engine.Scripts.Load.LoadLevelData.allLevel.Clear();
		SceneManager.LoadScene("SplashScene");
		Until(() => Shown("Canvas/StartButton") && SpineSDKUserMgr.main.isLoggedin && Answered("RequestGetFriendsNew"));
		Settle();
		Click("Canvas/StartButton/Start");
		Until(() => Shown("UI/Map"));
		Settle();
	}

	// Opens the level's popup from the map and plays it (a test level replaces it first); the board settles.
	void Play(int level, string testLevel = null)
	{
		if (testLevel != null) House.all[level] = JsonUtility.FromJson<LevelProfile>(testLevel);
		Click("UI/Map/LevelMap/CommonHouse/Buttons/" + level);
		Until(() => Shown("UI/LevelSelectedPopup/Play"));
		Click("UI/LevelSelectedPopup/Play");
		Until(() => UIAssistant.main.GetCurrentPage() == "Field" && Session.isPlaying && Session.CanIWait());
	}

	// A test level 1: rows from the top, a letter a cell (R, G, B, Y, P a cube of that colour, '.' an
	// empty cell, '_' no cell; a '-' after a cell is a wall below it), a generator over each column marked
	// 'g' in gens (they drop purple cubes), a Score goal where goals is empty.
	internal static string Level(int moves, string goals, int star, string gens, params string[] rows)
	{
		var cells = new System.Collections.Generic.List<char>();
		var walls = new System.Collections.Generic.List<bool>();
		foreach (char c in string.Concat(rows))
		{
			if (c == '-') walls[walls.Count - 1] = true;
			else { cells.Add(c); walls.Add(false); }
		}
		string Join(System.Func<int, object> f) { return string.Join(",", Enumerable.Range(0, cells.Count).Select(f)).ToLower(); }
		return "{\"level\":1,\"width\":" + cells.Count / rows.Length + ",\"height\":" + rows.Length + ",\"targets\":[" + (goals == "" ? 1 : 4) + "],\"goals\":[" + goals
			+ "],\"moves\":" + moves + ",\"firstStarScore\":" + star + ",\"secondStarScore\":" + 2 * star + ",\"thirdStarScore\":" + 4 * star
			+ ",\"chipCount\":5,\"colorInitWeights\":[1,1,1,1,1],\"chipWeights\":[0,0,0,0,1],\"chipTurnFilters\":[-1,-1,-1,-1,-1]"
			+ ",\"slot\":[" + Join(i => cells[i] != '_') + "],\"chip\":[" + Join(i => " RGBYP".IndexOf(cells[i]) > 0 ? " RGBYP".IndexOf(cells[i]) + 1 : 0)
			+ "],\"generator\":[" + Join(i => i < gens.Length && gens[i] == 'g' ? 1 : 0) + "],\"wallH\":[" + Join(i => walls[i]) + "]}";
	}

	// The board as rows from the top, in Level's letters.
	internal static string Board()
	{
		Field field = FieldAssistant.main.field;
		return string.Join("/", Enumerable.Range(0, field.height).Reverse().Select(y => string.Concat(Enumerable.Range(0, field.width).Select(x =>
		{
			Slot slot = Slot.GetSlot(x, y);
			Chip chip = slot ? slot.GetChip() : null;
			return !slot ? '_' : !chip ? '.' : "RGBYPO"[chip.GetColor()];
		}))));
	}

	// A finger on the cell (x, y) of the board (y from the bottom) dragged to the cell (x2, y2).
	internal static void Drag(int x, int y, int x2, int y2)
	{
		Input.Pointer(Slot.GetSlot(x, y).transform.position, TouchPhase.Began);
		Engine.Frame();
		Input.Pointer(Slot.GetSlot(x2, y2).transform.position, TouchPhase.Ended);
		Engine.Frame();
		Until(() => !Session.isPlaying || Session.CanIWait());
	}

	void Tap(int x, int y)
	{
		Drag(x, y, x, y);
	}

	[Fact]
	public void PlayBurnsALifeBuildsTheBoardAndShowsTheTargets()
	{
		Game();
		int lives = LiveSystemAssistant.lives;
		Play(1);
		Assert.Equal(lives - 1, LiveSystemAssistant.lives);
		Assert.Equal(25, Slot.all.Count);
		Assert.DoesNotContain('.', Board());
		// The level leaves the colours to chance: none starts in a line.
		Assert.Equal(0, Session.score);
		Assert.Equal(10, Session.movesCount);
		Assert.Equal("6", Find("UI/Field/Goals/Targets").GetComponentInChildren<TargetElement>().text.text);
		Assert.Empty(Engine.Errors);
	}

	static string RedGoal(int num) { return "{\"elementId\":2,\"isGroup\":false,\"requireNum\":" + num + "}"; }

	// Swapping the bottom row's G with the R on its right makes RRR there.
	static readonly string[] SwapBoard = { "GBYB", "BYGY", "RRGR" };

	// A test level 1 that Drag(2, 0, 3, 0) wins, with a score of 30.
	internal static string OneMoveWin() { return Level(1, RedGoal(3), 20, "", SwapBoard); }

	[Fact]
	public void ASwapThatMakesALineCrushesItAndTheBoardRefills_AUselessSwapSwapsBack()
	{
		Game();
		Play(1, Level(10, RedGoal(5), 100, "g", SwapBoard));
		Drag(0, 2, 1, 2);
		Assert.Equal("GBYB/BYGY/RRGR", Board());
		Assert.Equal(10, Session.movesCount);
		Tap(2, 0);
		Tap(3, 0);
		Assert.Equal("P..B/GBYY/BYGG", Board());
		Assert.Equal(9, Session.movesCount);
		Assert.Equal(30, Session.score);
		Assert.Equal(3, Session.FindCollectedTargetNum(2, false));
		Until(() => Find("UI/Field/Goals/Targets").GetComponentInChildren<TargetElement>().text.text == "2");
		Assert.Empty(Engine.Errors);
	}

	// Goals met win; moves used up lose, but a Score level (no goals) is won by a star at its last move.
	[Theory]
	[InlineData(3, 20, true)]
	[InlineData(4, 20, false)]
	[InlineData(0, 20, true)]
	[InlineData(0, 40, false)]
	public void TheLevelEndsInYouWinOrYouLoseWithItsEndRequestQueued(int redGoal, int firstStar, bool won)
	{
		Game();
		int lives = LiveSystemAssistant.lives;
		Play(1, Level(1, redGoal > 0 ? RedGoal(redGoal) : "", firstStar, "", SwapBoard));
		Drag(2, 0, 3, 0);
		Until(() => UIAssistant.main.GetCurrentPage() == (won ? "YouWin" : "YouLose"));
		Assert.Matches("PopEndLevelRequest.*success\\W+" + (won ? "true" : "false"), PlayerPrefs.GetString("PopRequests"));
		Assert.Equal(won ? 2 : 1, ProfileAssistant.main.local_profile.current_level);
		Assert.Equal(won ? lives : lives - 1, LiveSystemAssistant.lives);
		if (won)
		{
			Assert.Equal("30", Find("UI/YouWin/Score").GetComponent<UnityEngine.UI.Text>().text);
			Assert.True(Shown("UI/YouWin/Star1") && !Shown("UI/YouWin/Star2"));
			Assert.Equal("1", Find("UI/YouWin/SavingBox").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal(30, ProfileAssistant.main.local_profile.GetScore(1));
		}
		Assert.Empty(Engine.Errors);
	}

	// Close and Retry after a lost level, Close and Next after a won one, where the player walks on to the
	// next level (Next opens it).
	[Theory]
	[InlineData(4, "YouLose/Close", "LevelList", 1, 1)]
	[InlineData(4, "YouLose/Retry", "LevelSelectedPopup", 1, 1)]
	[InlineData(3, "YouWin/Close", "LevelList", 2, 1)]
	[InlineData(3, "YouWin/Next", "LevelSelectedPopup", 2, 2)]
	public void LeavingALevelGoesBackToTheMapAndSyncsInTheBackground(int redGoal, string button, string page, int mapLevel, int level)
	{
		Game();
		Play(1, Level(1, RedGoal(redGoal), 20, "", SwapBoard));
		Drag(2, 0, 3, 0);
		Until(() => UIAssistant.main.GetCurrentPage() == button.Split('/')[0]);
		Click("UI/" + button);
		// The end request leaves the queue once the background sync has reached the server.
		Until(() => UIAssistant.main.GetCurrentPage() == page && LevelMap.main.currentLevel == mapLevel && !PlayerPrefs.GetString("PopRequests").Contains("PopEndLevelRequest"));
		Assert.Equal(level, LevelProfile.main.level);
		Assert.Equal(0, Find("GameField/Slots").transform.childCount);
		// The targets put away with the level no longer take its refresh.
		Assert.DoesNotContain(TargetElement.refresh.GetInvocationList(), d => d.Target is TargetElement t && !t.gameObject.activeInHierarchy);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheHudShowsGoalsMovesScoreAndTheLowMovesWarning_PauseHoldsTheBoard()
	{
		Game();
		Play(1, Level(6, RedGoal(5), 20, "", SwapBoard));
		Assert.Equal("5", Find("UI/Field/Goals/Targets").GetComponentInChildren<TargetElement>().text.text);
		Assert.False(Shown("UI/Field/ScoreGoal/Text"));
		Assert.Equal("6", Find("UI/Field/MovesLimit/Moves").GetComponent<UnityEngine.UI.Text>().text);
		Assert.False(Shown("UI/Field/TimeLimit/Time"));
		Assert.True(Shown("UI/Field/MovesWarning/FewMovesLeft"));
		Click("UI/Field/Menu");
		Assert.Equal("Pause", UIAssistant.main.GetCurrentPage());
		Drag(2, 0, 3, 0);
		Assert.Equal("GBYB/BYGY/RRGR", Board());
		Click("UI/Pause/Continue");
		Drag(2, 0, 3, 0);
		Assert.Equal("5", Find("UI/Field/MovesLimit/Moves").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("30", Find("UI/Field/Score").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Empty(Engine.Errors);
	}

	// The board a level starts with settles first: its lines crush (lines sharing a chip as one group,
	// 10 a chip; four or more leave a bomb in the group's middle), chips fall along gravity, not through
	// holes or walls, and slide in diagonally where nothing can fall straight.
	[Theory]
	[InlineData("RRGR", 0, "RRGR")]
	[InlineData("R/R/R/R", 40, "./././R")]
	[InlineData("RGB/RBG/RRR", 50, ".../.GB/RBG")]
	[InlineData("GRG/RRR/BRY", 50, ".../G.G/BRY")]
	[InlineData("GBY/_YB/RRR", 30, ".../_GY/BYB")]
	[InlineData("G-BY/YGB/RRR", 30, "G../.BY/YGB")]
	public void TheStartingBoardCrushesItsLinesAndFalls(string rows, int score, string board)
	{
		Game();
		Play(1, Level(5, RedGoal(9), 20, "", rows.Split('/')));
		Assert.Equal(score, Session.score);
		Assert.Equal(board, Board());
		Assert.Equal(5, Session.movesCount);
	}

	[Fact]
	public void LinesTheFallMakesCrushInTheSameMove()
	{
		Game();
		Play(1, Level(5, RedGoal(9), 20, "", "YBG", "YGB", "RRG", "YBR"));
		Drag(2, 1, 2, 0);
		Assert.Equal(60, Session.score);
		Assert.Equal(".../..G/.BB/GBG", Board());
		Assert.Equal(4, Session.movesCount);
	}
}
