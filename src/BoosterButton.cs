// A booster's button in the level's booster bar: a click opens the booster's page (named as its item type:
// Drill, Cleaner, Bucket or Brush) while the player owns one; BoosterList shows it only under the
// limitations in limitationMask.
using PopFish;
using UnityEngine;
using UnityEngine.UI;

public class BoosterButton : MonoBehaviour
{
	public Limitation[] limitationMask;

	[SerializeField] ItemType booster;

	void Awake()
	{
		// A booster's own logic (BoosterCut) requires this component, on its page, where no button is.
		Button button = GetComponent<Button>();
		if (button)
			button.onClick.AddListener(Open);
	}

	void Open()
	{
		if (ProfileAssistant.main.local_profile[booster.ConvertItemTypeString()] > 0)
			UIAssistant.main.ShowPage(booster.ToString());
	}
}
