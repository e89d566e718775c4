// Builds the boosters that the scene Game held: the booster bar (BoosterList) on the level's HUD with the
// Drill, Cleaner, Bucket and Brush buttons and their counts, each booster's page (its logic waiting for a
// tap on the board, its animal's animation, the Drill's Cancel), the colour page the Brush opens, and the
// start booster (Rainbow) chosen on the level's popup with the logic object it puts on the board.
using PopFish;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class BoosterPages
{
	public static void Build(Transform ui)
	{
		Transform hud = ui.Find("Field");
		// The HUD stays under a booster's page (the booster moves the canvas behind the board).
		hud.GetComponent<CPanel>().pages.AddRange(new[] { "Drill", "Cleaner", "Bucket", "Brush", "BoosterColorSelect" });
		Transform bar = SceneKit.Make<BoosterList>("Boosters", hud).transform;
		BoosterCut cut = Booster<BoosterCut>(ui, bar, ItemType.Drill, "Bird1", Limitation.Moves, Limitation.Time);
		SceneKit.Button("Cancel", cut.transform, cut.hidePanel);
		Booster<BoosterCleaner>(ui, bar, ItemType.Cleaner, "Whale", Limitation.Moves);
		Booster<BoosterBucket>(ui, bar, ItemType.Bucket, "Pelican/Pelican", Limitation.Moves);
		BoosterBrush brush = Booster<BoosterBrush>(ui, bar, ItemType.Brush, "Chameleon/Chameleon", Limitation.Moves, Limitation.Time);
		brush.GetComponent<CPanel>().pages.Add("BoosterColorSelect");
		Transform colors = SceneKit.Panel("BoosterColorSelect", ui, "BoosterColorSelect").transform;
		for (int color = 0; color < Chip.chipTypes.Length; color++)
		{
			int picked = color;
			SceneKit.Button(Chip.chipTypes[color], colors, () => brush.changeTargetColor(picked));
		}

		SUBoosterButton rainbow = SceneKit.Make<SUBoosterButton>("Rainbow", ui.Find("LevelSelectedPopup"));
		SceneKit.Set(rainbow, "booster", "rainbow");
		SceneKit.Make<ItemCounter>("Count", rainbow.transform).itemId = "rainbow";
		SceneKit.Template("SUBooster_rainbow").AddComponent<SUBoosterRainbow>();
	}

	// The booster's button in the bar (with its count) and its page, named as its item type, holding
	// the booster's logic and its animation (spoon) with the animal at the path the logic plays.
	static T Booster<T>(Transform ui, Transform bar, ItemType type, string animal, params Limitation[] limitations) where T : MonoBehaviour
	{
		BoosterButton button = SceneKit.Make<Button>(type.ToString(), bar).gameObject.AddComponent<BoosterButton>();
		button.limitationMask = limitations;
		SceneKit.Set(button, "booster", type);
		SceneKit.Make<ItemCounter>("Count", button.transform).itemId = type.ConvertItemTypeString();

		T booster = SceneKit.Panel(type.ToString(), ui, type.ToString()).AddComponent<T>();
		Animation spoon = SceneKit.Make<Animation>("Spoon", booster.transform);
		spoon.clip = new AnimationClip { length = 1f };
		spoon.clip.name = "Use";
		Transform at = spoon.transform;
		foreach (string part in animal.Split('/'))
			at = SceneKit.Make(part, at).transform;
		at.gameObject.AddComponent<SkeletonGraphic>();
		SceneKit.Set(booster, "spoon", spoon);
		SceneKit.Set(booster, "ui", ui.gameObject);
		return booster;
	}
}
