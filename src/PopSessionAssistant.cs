// The match session: the board element table, the session's counters and targets, the turn (swap,
// crush, fall, refill, chain), the state the board's effects wait on, and the end of the level.
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PopFish;

public class PopSessionAssistant : MonoBehaviour
{
	public static PopSessionAssistant main;

	public List<PopElements> chips = new List<PopElements>();
	public List<PopElements> blocks = new List<PopElements>();
	public List<PopElements> powerups = new List<PopElements>();
	public List<PopElements> appendixes = new List<PopElements>();

	[HideInInspector] public List<GameObject> targets = new List<GameObject>();

	[HideInInspector] public bool isPlaying = false;
	[HideInInspector] public int score = 0;
	[HideInInspector] public int movesCount = 0;
	[HideInInspector] public int totalMoves = 0;
	[HideInInspector] public bool returnLive = false;

	[HideInInspector] public int eventCount = 0;
	[HideInInspector] public int clickEvent = 0;
	[HideInInspector] public int boosterEvent = 0;
	[HideInInspector] public int crush = 0;
	[HideInInspector] public int matching = 0;
	[HideInInspector] public int bombChain = 0;

	// Seconds a chip takes to swap with its neighbour, and to fall one cell.
	const float SwapTime = 0.15f;
	const float FallTime = 0.1f;

	// The labels of the score and of the moves (or seconds) left, and the stars the end page lights.
	[SerializeField] List<Text> scoreLabels = new List<Text>();
	[SerializeField] List<Text> movesLabels = new List<Text>();
	[SerializeField] List<GameObject> stars = new List<GameObject>();

	List<SessionTarget> sessionTargets = new List<SessionTarget>();
	// How many of each element id the session has collected.
	Dictionary<int, int> collected = new Dictionary<int, int>();
	Limitation limitation;
	// A Score goal is met by the stars the score earns when the moves run out.
	bool scoreTarget;
	float timeLeft;
	// settle: the board has to fall, refill and crush its lines; falling and swapping: chips are moving.
	bool settle, falling, swapping;
	// The move (clickEvent) whose end the pieces have had.
	int turnEnded;

	void Awake()
	{
		main = this;
	}

	public static void Reset()
	{
		main.isPlaying = false;
		main.score = 0;
		main.movesCount = 0;
		main.totalMoves = 0;
		main.returnLive = false;
		main.eventCount = 0;
		main.clickEvent = 0;
		main.boosterEvent = 0;
		main.crush = 0;
		main.matching = 0;
		main.bombChain = 0;
		main.collected.Clear();
		main.settle = main.falling = main.swapping = false;
		main.turnEnded = 0;
		Ice.lastIceCrush = 0;
	}

	/// <summary>
	/// Starts the level on the board just built: the level's goals and moves, then the board settles
	/// (empty cells refill, lines the level placed crush) before the first move.
	/// </summary>
	public void StartSession(List<FieldTarget> fieldTargets, Limitation limitation)
	{
		this.limitation = limitation;
		scoreTarget = fieldTargets.Contains(FieldTarget.Score);
		sessionTargets = LevelProfile.main.GenerateTargets(true);
		collected.Clear();
		movesCount = totalMoves = LevelProfile.main.moves;
		timeLeft = totalMoves;
		Redraw();
		isPlaying = true;
		settle = true;
		StartCoroutine(Turns());
	}

	// The level lost for want of moves plays on with the moves the store's continue bought.
	public void Continue(int moves)
	{
		movesCount += moves;
		totalMoves += moves;
		timeLeft += moves;
		isPlaying = true;
		GameCamera.main.ShowField();
		UIAssistant.main.ShowPageAfterAni("Field");
		StartCoroutine(Turns());
	}

	// A chip whose colour the level left to chance (the "any colour" id) does not start in a line: it
	// takes the next colour, until no such chip is in a line.
	void Redraw()
	{
		for (int tries = Slot.all.Count * LevelProfile.main.chipCount; tries > 0; tries--)
		{
			Slot slot = null;
			foreach (List<Slot> line in FindLines())
			{
				slot = slot ?? line.Find(s => {
					int id = LevelProfile.main.GetChip(s.x, FieldAssistant.height - s.y - 1);
					PopElements element = GetElementData(id);
					return element != null && element.color && id == element.levelEditorID;
				});
			}
			if (!slot)
			{
				return;
			}
			Chip chip = slot.GetChip();
			FieldAssistant.main.GetNewChip(slot.x, slot.y, GetElementData(chip.id).name, 1, chip.transform.position, (chip.GetColor() + 1) % LevelProfile.main.chipCount);
			ContentAssistant.main.DestroyItem(chip.gameObject);
		}
	}

	void Update()
	{
		// A Time level counts its seconds down while no pause page is shown.
		if (isPlaying && limitation == Limitation.Time && movesCount > 0 && GamePauseObject.activeObjectsCount == 0)
		{
			timeLeft -= Time.deltaTime;
			movesCount = Mathf.Max(0, Mathf.CeilToInt(timeLeft));
			settle |= movesCount == 0;
		}
		foreach (Text label in scoreLabels)
		{
			label.text = score.ToString();
		}
		foreach (Text label in movesLabels)
		{
			label.text = movesCount.ToString();
		}
	}

	public void EventCounter()
	{
		eventCount++;
	}

	/// <summary>
	/// True when no chip is on its way (no swap, no fall), so that an effect may crush what lies in the cells.
	/// </summary>
	public bool CanIMatch()
	{
		return !falling && !swapping;
	}

	/// <summary>
	/// True when the board is at rest and waits for the player: settled, nothing crushing.
	/// </summary>
	public bool CanIWait()
	{
		return !settle && !swapping && crush == 0 && matching == 0 && bombChain == 0;
	}

	/// <summary>
	/// Asked after an effect or a booster crushed cells: the board falls (teleports too), refills and
	/// crushes the lines that form.
	/// </summary>
	public void StartTeleportGravity()
	{
		settle = true;
	}

	/// <summary>
	/// The moves (or seconds) used so far.
	/// </summary>
	public int GetMovesCount()
	{
		return totalMoves - movesCount;
	}

	/// <summary>
	/// The part of the moves (or time) still left, from 1 at the start to 0.
	/// </summary>
	public float GetResource()
	{
		return totalMoves > 0 ? (float)movesCount / totalMoves : 0f;
	}

	public void CollectElement(int id)
	{
		int num;
		collected.TryGetValue(id, out num);
		collected[id] = num + 1;
	}

	public int FindCollectedTargetNum(int elementId, bool isGroup)
	{
		int num = 0;
		foreach (KeyValuePair<int, int> pair in collected)
		{
			if (Covers(elementId, isGroup, pair.Key))
			{
				num += pair.Value;
			}
		}
		return num;
	}

	/// <summary>
	/// Whether id counts for a goal of the level that is not met yet.
	/// </summary>
	public bool IsTargetNotFinished(int id)
	{
		return sessionTargets.Exists(target => Covers(target.elementId, target.isGroup, id) && Unfinished(target));
	}

	/// <summary>
	/// Each goal's element id with the number collected for it, for the level's end request.
	/// </summary>
	public Dictionary<int, int> GetTargetCompletionDict()
	{
		Dictionary<int, int> dict = new Dictionary<int, int>();
		foreach (SessionTarget target in sessionTargets)
		{
			dict[target.elementId] = FindCollectedTargetNum(target.elementId, target.isGroup);
		}
		return dict;
	}

	/// <summary>
	/// Whether id is elementId, or with isGroup any id of elementId's element.
	/// </summary>
	internal static bool Covers(int elementId, bool isGroup, int id)
	{
		PopElements element = isGroup ? GetElementData(elementId) : null;
		return element != null ? id >= element.levelEditorID && id < element.levelEditorID + element.subTypes : id == elementId;
	}

	bool Unfinished(SessionTarget target)
	{
		if (target.requireNum < 0)
		{
			return FieldAssistant.GetFieldElementNum(target.elementId, target.isGroup) > 0;
		}
		return FindCollectedTargetNum(target.elementId, target.isGroup) < target.requireNum;
	}

	/// <summary>
	/// The player's swap of two neighbouring chips (ControlAssistant), taken while the board waits.
	/// </summary>
	internal void Swap(Slot a, Slot b)
	{
		if (isPlaying && movesCount > 0 && CanIWait() && Movable(a) && Movable(b))
		{
			StartCoroutine(SwapRoutine(a, b));
		}
	}

	static bool Movable(Slot slot)
	{
		Chip chip = slot ? slot.GetChip() : null;
		return chip && !chip.destroying && slot.gravity;
	}

	// The two cells of the last swap: a bomb that a line of the swap makes forms in one of them.
	List<Slot> moved = new List<Slot>();

	// Two bombs swapped together: the mix (a powerup of the element table) that goes off in their place.
	static readonly Dictionary<BombPair, string> mixes = new Dictionary<BombPair, string> {
		{ new BombPair("CrossBomb", "CrossBomb"), "CrossCrossMix" },
		{ new BombPair("RainbowHeart", "RainbowHeart"), "ColorColorMix" },
		{ new BombPair("RainbowHeart", "CrossBomb"), "ColorCrossBombMix" },
		{ new BombPair("RainbowHeart", "Bomb"), "ColorBombMix" },
	};

	static string PowerupName(Slot slot)
	{
		PopElements element = GetElementData(slot.GetChip().id);
		return element != null && element.category == ElementCategory.PowerUps ? element.name : null;
	}

	// Two powerups swapped together go off: as their mix where the table has one (the mix takes the
	// cell the swap moved to, in the other bomb's colour beside a colour bomb, and that cell holds it
	// until it has run), otherwise each as it is crushed. False for any other swap.
	bool Mix(Slot a, Slot b)
	{
		string nameA = PowerupName(a), nameB = PowerupName(b), mix;
		if (nameA == null || nameB == null)
		{
			return false;
		}
		if (!mixes.TryGetValue(new BombPair(nameA, nameB), out mix))
		{
			FieldAssistant.main.SlotCrush(a.x, a.y, false);
			FieldAssistant.main.SlotCrush(b.x, b.y, false);
			return true;
		}
		int color = (nameA == "RainbowHeart" ? b : a).GetChip().GetColor();
		a.GetChip().HideChip(false);
		b.GetChip().HideChip(false);
		FieldAssistant.main.GetNewBomb(b.x, b.y, mix, b.transform.position, color).GetComponent<BombMixEffect>().hasChangedGravity = true;
		b.gravity = false;
		return true;
	}

	// A group of four or more makes a bomb of its colour where the swap moved a chip, else in its
	// middle: five in a line a colour bomb, an L or a T a bomb, four in a line a cross bomb.
	void MakeBomb(List<Slot> group, int color)
	{
		int line = 0;
		foreach (Slot s in group)
		{
			line = Math.Max(line, Math.Max(group.FindAll(t => t.x == s.x).Count, group.FindAll(t => t.y == s.y).Count));
		}
		Slot slot = group.Find(moved.Contains) ?? group[group.Count / 2];
		if (line >= 5 || line < group.Count)
		{
			FieldAssistant.main.GetNewBomb(slot.x, slot.y, line >= 5 ? "RainbowHeart" : "Bomb", slot.transform.position, color);
		}
		else if (line == 4)
		{
			FieldAssistant.main.GetNewCrossBomb(slot.x, slot.y, slot.transform.position, color);
		}
	}

	// A swap that makes a line of one of the two chips, or brings two bombs together, costs a move and
	// settles the board; any other swaps back.
	IEnumerator SwapRoutine(Slot a, Slot b)
	{
		swapping = true;
		yield return StartCoroutine(Exchange(a, b));
		moved = new List<Slot> { a, b };
		if (Mix(a, b) || FindLines().Exists(line => line.Contains(a) || line.Contains(b)))
		{
			if (limitation == Limitation.Moves)
			{
				movesCount--;
			}
			clickEvent++;
			settle = true;
		}
		else
		{
			yield return StartCoroutine(Exchange(a, b));
		}
		swapping = false;
	}

	IEnumerator Exchange(Slot a, Slot b)
	{
		Chip chipA = a.GetChip();
		Chip chipB = b.GetChip();
		a.SetChip(chipB);
		b.SetChip(chipA);
		chipA.transform.DOMove(b.transform.position, SwapTime);
		chipB.transform.DOMove(a.transform.position, SwapTime);
		yield return new WaitForSeconds(SwapTime);
	}

	// The turn: whenever the board has to settle and no crush runs, the chips fall and refill, then
	// the lines crush (the chain goes on); once nothing more happens, the end of the level is checked.
	IEnumerator Turns()
	{
		while (isPlaying)
		{
			if (settle && crush == 0 && matching == 0 && bombChain == 0)
			{
				falling = true;
				while (Fall())
				{
					yield return new WaitForSeconds(FallTime);
				}
				falling = false;
				if (!CrushLines() && !EndTurn())
				{
					settle = false;
					CheckEnd();
				}
			}
			yield return 0;
		}
	}

	// One step of the fall: each chip that can moves one cell along its cell's gravity (once a step)
	// and generators drop new chips in; when nothing can fall so, a chip slides into a stuck empty
	// cell from a cell diagonally above it. True when a chip moved.
	bool Fall()
	{
		// Toys on a toy exit leave first; a special generator drops its toy while one is needed.
		if (ToysExit())
		{
			return true;
		}
		List<Chip> moved = new List<Chip>();
		for (int count = -1; count != moved.Count;)
		{
			count = moved.Count;
			foreach (Slot slot in Slot.all.Values)
			{
				if (slot.GetChip() || !slot.gravity || Pull(slot.slotGravity.from, slot, moved))
				{
					continue;
				}
				SlotGenerator generator = slot.GetComponent<SlotGenerator>();
				SlotSpecialGenerator special = slot.GetComponent<SlotSpecialGenerator>();
				if (generator || special)
				{
					Side up = Utils.MirrorSide(slot.slotGravity.gravityDirection);
					Vector3 above = slot.transform.position + new Vector3(Utils.SideOffsetX(up) * FieldAssistant.main.slotWidth, Utils.SideOffsetY(up) * FieldAssistant.main.slotHeight, 0);
					Chip chip = special && NeedsToy(special.generatorChipType) ? FieldAssistant.main.GetToyChip(slot.x, slot.y, special.generatorChipType, above)
						: generator ? FieldAssistant.main.GetNewCubeForGenerator(slot.x, slot.y, above, generator.generatorType) : null;
					if (chip)
					{
						chip.transform.DOMove(slot.transform.position, FallTime);
						moved.Add(chip);
					}
				}
			}
		}
		if (moved.Count > 0)
		{
			return true;
		}
		// A teleport's entrance takes its chips only from straight above, or chips would circle through it.
		foreach (Slot slot in Slot.all.Values)
		{
			if (!slot.GetChip() && slot.gravity && slot.slotTeleport.targetID == 0)
			{
				Side up = Utils.MirrorSide(slot.slotGravity.gravityDirection);
				if (Pull(slot[Utils.RotateSide(up, 1)], slot, moved) || Pull(slot[Utils.RotateSide(up, -1)], slot, moved))
				{
					return true;
				}
			}
		}
		return false;
	}

	static bool Pull(Slot from, Slot to, List<Chip> moved)
	{
		if (!Movable(from) || moved.Contains(from.GetChip()))
		{
			return false;
		}
		Chip chip = from.GetChip();
		to.SetChip(chip);
		chip.transform.DOMove(to.transform.position, FallTime);
		moved.Add(chip);
		return true;
	}

	// A special generator drops its toy while the level still asks for it and none is on the board.
	bool NeedsToy(int id)
	{
		return IsTargetNotFinished(id) && !Array.Exists(FindObjectsOfType<Toy>(), toy => toy.GetComponent<Chip>().id == id);
	}

	// Toys that reached a toy exit leave the board, counted for their goal. True when one left.
	static bool ToysExit()
	{
		bool left = false;
		foreach (Slot slot in Slot.all.Values)
		{
			Chip chip = slot.GetChip();
			if (slot.toyExitSlot && chip && chip.GetComponent<Toy>())
			{
				AnimationAssistant.main.FlyToTarget(chip.gameObject, chip.id, 0f);
				chip.HideChip(true);
				left = true;
			}
		}
		return left;
	}

	// The end of a move, once the board has settled: ice spreads where no crush of the move reached
	// ice, and each time bomb counts down; one at zero loses the level. True when the level is lost.
	bool EndTurn()
	{
		if (turnEnded == clickEvent)
		{
			return false;
		}
		turnEnded = clickEvent;
		if (Ice.all.Count > 0 && Ice.lastIceCrush != clickEvent)
		{
			Ice.seed = 1;
			Ice.Grow();
			TargetElement.RefreshAll();
		}
		bool lost = false;
		foreach (TimeBomb bomb in FindObjectsOfType<TimeBomb>())
		{
			bomb.Initialize(bomb.getCountDown() - 1);
			lost |= bomb.getCountDown() <= 0;
		}
		if (lost)
		{
			HouseManager.main.GetCurrentHouse().Lose();
		}
		return lost;
	}

	// The colour a chip in the slot matches with, or -1.
	static int MatchColor(Slot slot)
	{
		Chip chip = slot ? slot.GetChip() : null;
		return chip && chip.GetChipMatch() && !chip.destroying ? chip.GetColor() : -1;
	}

	/// <summary>
	/// The lines of three or more chips of one colour in a row or a column; lines that share a chip
	/// make one group (an L, T or cross).
	/// </summary>
	static List<List<Slot>> FindLines()
	{
		List<List<Slot>> groups = new List<List<Slot>>();
		foreach (Slot slot in Slot.all.Values)
		{
			foreach (Side side in new Side[] { Side.Right, Side.Top })
			{
				int dx = Utils.SideOffsetX(side);
				int dy = Utils.SideOffsetY(side);
				int color = MatchColor(slot);
				// A line is read from its first chip on.
				if (color < 0 || MatchColor(Slot.GetSlot(slot.x - dx, slot.y - dy)) == color)
				{
					continue;
				}
				List<Slot> line = new List<Slot>();
				for (Slot s = slot; MatchColor(s) == color; s = Slot.GetSlot(s.x + dx, s.y + dy))
				{
					line.Add(s);
				}
				if (line.Count < 3)
				{
					continue;
				}
				foreach (List<Slot> group in groups.FindAll(g => g.Exists(line.Contains)))
				{
					groups.Remove(group);
					line.AddRange(group.FindAll(s => !line.Contains(s)));
				}
				groups.Add(line);
			}
		}
		return groups;
	}

	// Crushes every group of lines as one event: the group scores on its middle chip, and each of its
	// cells is hit through FieldAssistant.SlotCrush, which also hits the cells around. False when
	// there is no line.
	bool CrushLines()
	{
		List<List<Slot>> groups = FindLines();
		if (groups.Count == 0)
		{
			return false;
		}
		EventCounter();
		foreach (List<Slot> group in groups)
		{
			int color = MatchColor(group[0]);
			group[group.Count / 2].GetChip().SetScore(Utils.getScore(group.Count));
			foreach (Slot slot in group)
			{
				FieldAssistant.main.SlotCrush(slot.x, slot.y, true, false, color, new CrushAnimation());
			}
			MakeBomb(group, color);
		}
		moved.Clear();
		return true;
	}

	// All goals met wins (a Score level waits for its last move); moves used up end the level, won
	// only with the goals met and, on a Score level, a star.
	void CheckEnd()
	{
		bool done = !sessionTargets.Exists(Unfinished);
		if (done && !scoreTarget || movesCount <= 0)
		{
			int star = LiveSystemAssistant.GetLevelStar(score);
			for (int i = 0; i < stars.Count; i++)
			{
				stars[i].SetActive(i < star);
			}
			if (done && (!scoreTarget || star > 0))
			{
				HouseManager.main.GetCurrentHouse().Win();
			}
			else
			{
				HouseManager.main.GetCurrentHouse().Lose();
			}
		}
	}

	/// <summary>
	/// The element whose id range [levelEditorID, levelEditorID + subTypes) holds id, searched in
	/// chips, powerups, blocks and appendixes; null when none does.
	/// </summary>
	public static PopElements GetElementData(int id)
	{
		foreach (List<PopElements> list in new List<PopElements>[] { main.chips, main.powerups, main.blocks, main.appendixes })
		{
			PopElements element = list.Find((PopElements elem) => {
				return id >= elem.levelEditorID && id < elem.levelEditorID + elem.subTypes;
			});
			if (element != null)
			{
				return element;
			}
		}
		return null;
	}

	public string GetElementContentName(int id)
	{
		PopElements element = GetElementData(id);
		if (element == null)
		{
			return null;
		}
		return element.GetContentName(id);
	}

	/// <summary>
	/// One kind of board element. It owns the ids levelEditorID .. levelEditorID + subTypes - 1;
	/// for a colour element the id levelEditorID + 1 + c is colour c and levelEditorID itself is
	/// "any colour", otherwise the offset is the element's level.
	/// </summary>
	[Serializable]
	public class PopElements
	{
		public string name;
		public string contentName;
		public ElementCategory category;
		public int levelEditorID;
		public int subTypes = 1;
		public bool color;

		public string GetContentName(int id)
		{
			if (color && id > levelEditorID)
			{
				return contentName + Chip.chipTypes[id - levelEditorID - 1];
			}
			return contentName;
		}
	}

	/// <summary>
	/// How a crushed element leaves the board: None flies it to its target only while that target
	/// is unfinished, FlyToTarget always flies, Combine and NoneAni only refresh the targets.
	/// </summary>
	public class CrushAnimation
	{
		public enum AnmationType
		{
			None,
			FlyToTarget,
			Combine,
			NoneAni
		}

		public AnmationType animationType = AnmationType.None;
		public float delayTime = 0f;
		public float perDelayTime = 0f;
	}

	/// <summary>
	/// A level goal: requireNum of element elementId (any id of its element when isGroup) to
	/// collect; a negative requireNum asks to clear every such element from the board.
	/// </summary>
	[Serializable]
	public class SessionTarget
	{
		public int elementId;
		public bool isGroup;
		public int requireNum;
	}
}
