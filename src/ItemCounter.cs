// A label showing how many of a profile item the player has; RefreshAll updates every live label.
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ItemCounter : MonoBehaviour
{
	static Action refresh = () => {};

	public string itemId;

	Text label;

	void Awake()
	{
		label = GetComponent<Text>();
		refresh += Refresh;
	}

	void OnDestroy()
	{
		refresh -= Refresh;
	}

	void OnEnable()
	{
		Refresh();
	}

	// Counts such as the lives also change with time, without a RefreshAll.
	void Update()
	{
		Refresh();
	}

	void Refresh()
	{
		if (ProfileAssistant.main == null || ProfileAssistant.main.local_profile == null)
			return;
		label.text = ProfileAssistant.main.local_profile[itemId].ToString();
	}

	public static void RefreshAll()
	{
		refresh();
	}
}
