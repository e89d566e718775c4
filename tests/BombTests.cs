using System.Linq;
using PopFish;
using UnityEngine;
using Xunit;

// J15: bombs and combos. A board is rows from the top, cells split by spaces: R, G, B, Y, P a cube of
// that colour, the colour with c a CrossBomb, b a Bomb, r a RainbowHeart (colour bomb), m a Missile,
// '.' an empty cell; nothing refills (chips fall, and slide in diagonally where nothing can fall).
public class BombTests : MapTest
{
	static PopSessionAssistant Session { get { return PopSessionAssistant.main; } }

	// A new player plays level 1 as a test level of these rows, with a score to reach and five moves.
	void Play(params string[] rows)
	{
		Game();
		var cells = rows.SelectMany(r => r.Split(' ')).ToList();
		string Join(System.Func<string, object> f) { return string.Join(",", cells.Select(f)).ToLower(); }
		((CommonHouseImp)HouseManager.main.GetCurrentHouse()).all[1] = JsonUtility.FromJson<LevelProfile>("{\"level\":1,\"width\":" + cells.Count / rows.Length
			+ ",\"height\":" + rows.Length + ",\"targets\":[1],\"moves\":5,\"firstStarScore\":9999,\"chipCount\":5,\"colorInitWeights\":[1,1,1,1,1],\"chipWeights\":[1,1,1,1,1],\"chipTurnFilters\":[-1,-1,-1,-1,-1],\"slot\":["
			+ Join(c => true) + "],\"chip\":[" + Join(c => c.Length == 1 && c != "." && c != "m" ? "RGBYP".IndexOf(c) + 2 : 0)
			+ "],\"powerup\":[" + Join(c => c == "m" ? 231 : c.Length == 2 ? 202 + 10 * "cbr".IndexOf(c[1]) + "RGBYP".IndexOf(c[0]) : 0) + "]}");
		Click(Buttons + "1");
		Until(() => Shown("UI/LevelSelectedPopup/Play"));
		Click("UI/LevelSelectedPopup/Play");
		Until(() => UIAssistant.main.GetCurrentPage() == "Field" && Session.isPlaying && Session.CanIWait());
	}

	// The board in Play's cells.
	static string Board()
	{
		Field field = FieldAssistant.main.field;
		return string.Join("/", Enumerable.Range(0, field.height).Reverse().Select(y => string.Join(" ", Enumerable.Range(0, field.width).Select(x =>
		{
			Chip chip = Slot.GetSlot(x, y).GetChip();
			string name = chip ? PopSessionAssistant.GetElementData(chip.id).name : ".";
			return (chip && chip.GetColor() >= 0 ? "RGBYP".Substring(chip.GetColor(), 1) : "") + (name == "Cube" ? "" : name.Substring(0, 1).ToLower());
		}))));
	}

	// A finger drags the chip at (x, y) (y from the bottom) onto its neighbour at (x2, y2); the board settles.
	void Swap(int x, int y, int x2, int y2)
	{
		Input.Pointer(Slot.GetSlot(x, y).transform.position, TouchPhase.Began);
		Engine.Frame();
		Input.Pointer(Slot.GetSlot(x2, y2).transform.position, TouchPhase.Ended);
		Engine.Frame();
		Until(() => Session.CanIWait() && Object.FindObjectsOfType<BombMixEffect>().Length == 0);
		Assert.Equal(4, Session.movesCount);
		Assert.Equal(0, Session.bombChain + Session.crush + Session.matching);
		Assert.All(Slot.all.Values, slot => Assert.True(slot.gravity));
		Assert.Empty(Engine.Errors);
	}

	// A line crushes a bomb in it: the CrossBomb its row and column, the Bomb the cells around it, the
	// colour bomb every cube of its colour. Four in a line make a CrossBomb, an L a Bomb, five a colour
	// bomb, in the cell the swap moved to.
	[Theory]
	[InlineData("G B Y B/B Y G Y/Y G B G/R Rc G R", 2, 0, 3, 0, ". . . ./. . . B/B G Y Y/Y G B G")]
	[InlineData("G B Y B/B Y G Y/Y G B G/R Rb G R", 2, 0, 3, 0, ". . . ./. . B Y/G B Y G/B Y G G")]
	[InlineData("R B Y B/B Y G Y/Y G B G/R Rr G R", 2, 0, 3, 0, ". . . B/. B Y Y/B Y G G/Y G B G")]
	[InlineData("B Y R Y/R R G R", 2, 1, 2, 0, ". . G ./B Y Rc Y")]
	[InlineData("B R G B/G R B G/B G R R/Y R Y G", 1, 0, 1, 1, ". . . ./G B G B/B Rb B G/Y G Y G")]
	[InlineData("B Y R Y B/R R G R R", 2, 1, 2, 0, ". . G . ./B Y Rr Y B")]
	public void ALineSetsOffTheBombInItOrMakesOne(string rows, int x, int y, int x2, int y2, string board)
	{
		Play(rows.Split('/'));
		Swap(x, y, x2, y2);
		Assert.Equal(board, Board());
	}

	// Two bombs swapped together: two CrossBombs crush the row and column of the cell swapped to, two
	// colour bombs the board, a colour bomb with a CrossBomb or a Bomb turns each cube of the other's
	// colour into such a bomb and sets them off; bombs without a mix each go off (a Missile on a cell that
	// holds something).
	[Theory]
	[InlineData("G B Y/Rc Gc B/Y R G", 1, ". . ./. . ./Y Y G")]
	[InlineData("Rr Gr B/Y R G", 1, ". . ./. . .")]
	[InlineData("B G Y B/Rr Gc B Y/Y B G B", 1, ". . . ./. . . ./B . . Y")]
	[InlineData("B G Y B/Rr Gb B Y/Y B G B", 1, ". . . ./. . . ./Y . . B")]
	[InlineData("Rb Gb B Y/Y B G B", 1, ". . . ./. . Y B")]
	[InlineData("m Rb . . G", 0, ". . . . .")]
	public void TwoBombsSwappedTogetherGoOffAsTheirMix(string rows, int y, string board)
	{
		Play(rows.Split('/'));
		Swap(0, y, 1, y);
		Assert.Equal(board, Board());
	}
}
