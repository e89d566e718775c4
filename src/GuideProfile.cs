// The tutorial guide of one level (registered by Guide); GuideProfile.main is the guide running in the current level, or null.
// Its steps run one after another on the guide overlay (UIGuidePanel under UIGuideCamera); a step with cells lets only
// touches on those cells through and ends when one of them is touched, another ends on its highlighted button or a
// background click. The last step's end ends the guide, which the player then no longer sees on that level.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GuideProfile
{
	public static GuideProfile main;

	public int level;
	public int itemRequired;

	[NonSerialized] public int currentStep;
	[NonSerialized] public Chip lastGeneratedChip;

	[Serializable]
	class Step
	{
		// The path under the UI of the object lifted above the overlay, or none.
		public string highLight = "";
		public bool highLightClickable;
		public bool backgroudClickable;
		public string text = "";
		public string image = "";
		// The board cells a touch may take, as x, y pairs.
		public int[] slots = new int[0];
	}

	[SerializeField] List<Step> steps = new List<Step>();

	static UIGuidePanel Panel()
	{
		return UIGuideCamera.main.GetComponentInChildren<UIGuidePanel>(true);
	}

	public void StartStep()
	{
		UIGuidePanel panel = Panel();
		if (currentStep >= steps.Count)
		{
			panel.gameObject.SetActive(false);
			ProfileAssistant.main.local_profile.guide_level = level;
			main = null;
			return;
		}
		Step step = steps[currentStep];
		panel.gameObject.SetActive(true);
		panel.stepEndCallBack = NextStep;
		panel.LoadStep(new UIGuideStep
		{
			highLightObj = step.highLight.Length > 0 ? UIAssistant.main.transform.Find(step.highLight) : null,
			highLightClickable = step.highLightClickable,
			backgroudClickable = step.backgroudClickable,
			showText = step.text,
		}, NextStep);
		panel.GetComponentInChildren<GuideImage>(true).ChangeImage(step.image);
	}

	void NextStep()
	{
		Panel().EndStep();
		currentStep++;
		StartStep();
	}

	public bool isSlotElementTouchable(int x, int y)
	{
		if (currentStep >= steps.Count)
			return true;
		int[] slots = steps[currentStep].slots;
		for (int i = 0; i + 1 < slots.Length; i += 2)
			if (slots[i] == x && slots[i + 1] == y)
				return true;
		return false;
	}

	public void CheckClickInput(int x, int y)
	{
		if (currentStep < steps.Count && steps[currentStep].slots.Length > 0 && isSlotElementTouchable(x, y))
			NextStep();
	}
}
