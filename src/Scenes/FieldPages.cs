// Builds the level's part of the scene Game: the board (FieldAssistant with its slot folder, the session
// with the board's element table, touch control, fly-away animations, the board's and the guide's
// cameras), the templates the board asks ContentAssistant for, and the level's pages: the HUD
// (Field), GameStartTargetBar, Pause, YouWin and YouLose.
using System;
using System.Collections.Generic;
using PopFish;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the level's board, the templates it draws on and its pages at scene setup. Build starts
/// with the GameField object: its board and session components, the session's element lists read
/// from JSON, and the guide camera under the board. Templates then registers the cell, wall, cube,
/// bomb, score-bubble and target-bar templates. Next come the HUD, start, pause, win and lose
/// pages. Score, moves and star objects are collected into lists along the way and handed to the
/// session only at the end, so every page must be built before that step.
/// </summary>
public static class FieldPages
{
	// The board's element table (Data/PopElements.json).
	[Serializable]
	class ElementFile
	{
		public List<PopSessionAssistant.PopElements> chips, powerups, blocks, appendixes;
	}

	public static void Build(Transform ui)
	{
		GameObject board = SceneKit.Make("GameField", null);
		FieldAssistant field = board.AddComponent<FieldAssistant>();
		field.slotFolder = SceneKit.Make("Slots", board.transform).transform;
		// A cell a world unit wide, so that a board's cells lie at whole (or half) coordinates.
		field.slotWidth = field.slotHeight = 1f;
		PopSessionAssistant session = board.AddComponent<PopSessionAssistant>();
		// JsonUtility matches the file's keys to ElementFile's field names (chips, powerups,
		// blocks, appendixes), so the four lists pass to the session unchanged.
		ElementFile elements = JsonUtility.FromJson<ElementFile>(SceneKit.Data("PopElements.json"));
		session.chips = elements.chips;
		session.powerups = elements.powerups;
		session.blocks = elements.blocks;
		session.appendixes = elements.appendixes;
		board.AddComponent<ControlAssistant>();
		board.AddComponent<AnimationAssistant>();
		board.AddComponent<GameCamera>();
		SceneKit.Make<UIGuideCamera>("UIGuideCamera", board.transform);

		Templates();

		// These lists gather labels from more than one page and are given to the session at the
		// end of Build.
		List<Text> scoreLabels = new List<Text>();
		List<Text> movesLabels = new List<Text>();
		// The trailing names are the pages on which this panel shows, so the HUD stays up under
		// the start target bar and the pause page.
		GameObject hud = SceneKit.Panel("Field", ui, "Field", "GameStartTargetBar", "Pause");
		SceneKit.Button("Menu", hud.transform, () => UIAssistant.main.ShowPage("Pause"));
		scoreLabels.Add(SceneKit.Label("Score", hud.transform));
		LimitationMask moves = SceneKit.Make<LimitationMask>("MovesLimit", hud.transform);
		// With this mask, the moves counter shows only on levels whose limitation is Moves.
		moves.visibleMask = new[] { Limitation.Moves };
		movesLabels.Add(SceneKit.Label("Moves", moves.transform));
		LimitationMask time = SceneKit.Make<LimitationMask>("TimeLimit", hud.transform);
		time.visibleMask = new[] { Limitation.Time };
		// The time label goes into movesLabels too, so both limit displays sit in one list.
		movesLabels.Add(SceneKit.Label("Time", time.transform));
		// The goals: the targets bar for elements to collect, the score to reach for a Score level.
		ModeMask goals = SceneKit.Make<ModeMask>("Goals", hud.transform);
		// These four targets share the targets bar; a Score level instead gets the ScoreGoal text
		// below.
		goals.visibleMask = new[] { FieldTarget.Jelly, FieldTarget.Block, FieldTarget.Color, FieldTarget.Sugar };
		SceneKit.Make<TargetsLayout>("Targets", goals.transform).targetsType = TargetsLayout.TargetsType.TargetsInGame;
		ModeMask scoreGoal = SceneKit.Make<ModeMask>("ScoreGoal", hud.transform);
		scoreGoal.visibleMask = new[] { FieldTarget.Score };
		SceneKit.Label("Text", scoreGoal.transform, "ReachTheScore");
		// The low-moves warning, shown and jumping at 10 moves left and fewer.
		GameObject warning = SceneKit.Make("MovesWarning", hud.transform);
		Animation jump = warning.AddComponent<Animation>();
		// Two looping clips, one of 0.5 s and one of 1 s, are each registered under their own
		// name.
		jump.AddClip(Clip("LimitedJump5", 0.5f, WrapMode.Loop), "LimitedJump5");
		jump.AddClip(Clip("LimitedJump10", 1f, WrapMode.Loop), "LimitedJump10");
		MovesEffect effect = warning.AddComponent<MovesEffect>();
		effect.image = SceneKit.Label("FewMovesLeft", warning.transform, "FewMovesLeft").gameObject;
		// The warning picture starts hidden.
		effect.image.SetActive(false);

		GameObject start = SceneKit.Panel("GameStartTargetBar", ui, "GameStartTargetBar");
		SceneKit.Make<TargetsLayout>("Targets", start.transform).targetsType = TargetsLayout.TargetsType.TargetsStart;

		GameObject pause = SceneKit.Panel("Pause", ui, "Pause");
		pause.AddComponent<GamePauseObject>();
		SceneKit.Button("Continue", pause.transform, () => UIAssistant.main.ShowPreviousPage());
		SceneKit.Button("Restart", pause.transform, () => HouseManager.main.GetCurrentHouse().RestartLevel());
		SceneKit.Button("Quit", pause.transform, () => HouseManager.main.GetCurrentHouse().Quit());

		GameObject win = SceneKit.Panel("YouWin", ui, "YouWin");
		scoreLabels.Add(SceneKit.Label("Score", win.transform));
		List<GameObject> stars = new List<GameObject>();
		// Star1 to Star3 are added in order, so stars[0] is the first star.
		for (int i = 1; i <= 3; i++)
			stars.Add(SceneKit.Label("Star" + i, win.transform, "*").gameObject);
		// This label's counter follows the item id "savingBox".
		SceneKit.Label("SavingBox", win.transform).gameObject.AddComponent<ItemCounter>().itemId = "savingBox";
		SceneKit.Button("Next", win.transform, () => HouseManager.main.GetCurrentHouse().PlayNextLevel());
		SceneKit.Button("Close", win.transform, () => HouseManager.main.GetCurrentHouse().Quit());

		GameObject lose = SceneKit.Panel("YouLose", ui, "YouLose");
		SceneKit.Make<TargetsLayout>("Targets", lose.transform).targetsType = TargetsLayout.TargetsType.TargetsEnd;
		SceneKit.Button("Retry", lose.transform, () => HouseManager.main.GetCurrentHouse().RestartLevel());
		SceneKit.Button("Close", lose.transform, () => HouseManager.main.GetCurrentHouse().Quit());

		// This runs last so that scoreLabels holds both the HUD's and YouWin's score labels. The
		// lists are set on the session by field name.
		SceneKit.Set(session, "scoreLabels", scoreLabels);
		SceneKit.Set(session, "movesLabels", movesLabels);
		SceneKit.Set(session, "stars", stars);
	}

	// What ContentAssistant hands out to the board: the cells, the walls, the cubes (and the "any
	// colour" cube's picture), the rising score and the elements of the targets bars.
	static void Templates()
	{
		// Both empty-cell templates carry the same four slot components.
		foreach (string name in new[] { "SlotEmpty1", "SlotEmpty2" })
		{
			GameObject slot = SceneKit.Template(name);
			slot.AddComponent<Slot>();
			slot.AddComponent<SlotForChip>();
			slot.AddComponent<SlotGravity>();
			slot.AddComponent<SlotTeleport>();
		}
		foreach (string name in new[] { "Wall_Inner", "Wall_Out", "Wall_full", "Wall_short", "Wall_left_short", "Wall_right_short" })
			SceneKit.Template(name).AddComponent<SpriteRenderer>().sprite = SceneKit.Blank(name);
		SceneKit.Template("Cube").AddComponent<SpriteRenderer>().sprite = SceneKit.Blank("Cube");
		// Makes one cube template per entry of Chip.chipTypes, named "Cube" plus that entry. Ids
		// start at 2, so colour index 0 gets id 2 and index 3 gets id 5.
		for (int color = 0; color < Chip.chipTypes.Length; color++)
		{
			GameObject cube = SceneKit.Template("Cube" + Chip.chipTypes[color]);
			cube.AddComponent<SpriteRenderer>().sprite = SceneKit.Blank(cube.name);
			Chip chip = cube.AddComponent<Chip>();
			chip.id = 2 + color;
			chip.category = "Chip";
			cube.AddComponent<ChipMatch>();
			cube.AddComponent<DestroyCube>();
		}
		// The bomb templates come from BombPages.
		BombPages.Templates();
		GameObject bubble = SceneKit.Template("ScoreBubble");
		bubble.AddComponent<Text>();
		bubble.AddComponent<ScoreBubble>();
		foreach (string name in new[] { "TargetGridElement", "TargetGridElementSmall" })
		{
			GameObject target = SceneKit.Template(name);
			TargetElement element = target.AddComponent<TargetElement>();
			// The clip is named after the template and lasts 0.3 s, but both templates register it
			// under the key "TargetGridElement".
			target.AddComponent<Animation>().AddClip(Clip(name, 0.3f, WrapMode.Once), "TargetGridElement");
			element.image = SceneKit.Make<Image>("Icon", target.transform);
			element.text = SceneKit.Label("Count", target.transform);
			element.tick = SceneKit.Make<Image>("Tick", target.transform, false);
			// The tick and the cross each carry a text, "Done" or "Missed".
			element.tick.gameObject.AddComponent<Text>().text = "Done";
			element.cross = SceneKit.Make<Image>("Cross", target.transform, false);
			element.cross.gameObject.AddComponent<Text>().text = "Missed";
		}
	}

	/// <summary>
	/// Returns an empty clip with no curves: only its length, wrap mode and name are set, enough
	/// for Animation.AddClip and for animation events to be timed on it.
	/// </summary>
	static AnimationClip Clip(string name, float length, WrapMode wrapMode)
	{
		AnimationClip clip = new AnimationClip { length = length, wrapMode = wrapMode };
		clip.name = name;
		return clip;
	}
}
