// A start-up booster's button on the level popup; bag holds the boosters chosen for the next level, and Generate puts their logic objects (content "SUBooster_<name>") on the board.
using System.Collections.Generic;
using UnityEngine;

public class SUBoosterButton : MonoBehaviour
{
	public static List<string> bag = new List<string>();

	public static void Generate(Transform parent)
	{
		foreach (string booster in bag)
		{
			GameObject logic = ContentAssistant.main.GetItem("SUBooster_" + booster, true);
			if (logic != null)
				logic.transform.SetParent(parent);
		}
	}
}
