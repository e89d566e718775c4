// A start booster's toggle on the level popup: on, it puts its booster in the bag of those chosen for the
// next level, while the player owns one; Generate puts the bag's logic objects (content
// "SUBooster_<name>") on the board, and each spends its booster and leaves the bag.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class SUBoosterButton : MonoBehaviour
{
	public static List<string> bag = new List<string>();

	[SerializeField] string booster;
	Toggle toggle;

	void Awake()
	{
		toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener(Choose);
	}

	// The popup shows the bag as it is.
	void OnEnable()
	{
		toggle.isOn = bag.Contains(booster);
	}

	void Choose(bool on)
	{
		bag.Remove(booster);
		if (on && ProfileAssistant.main.local_profile[booster] > 0)
			bag.Add(booster);
		toggle.isOn = bag.Contains(booster);
	}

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
