// The tutorial guide of one level (registered by Guide); GuideProfile.main is the guide running in the current level, or null.
using System;
using UnityEngine;

[Serializable]
public class GuideProfile
{
	public static GuideProfile main;

	public int level;
	public int itemRequired;

	[NonSerialized] public int currentStep;
	[NonSerialized] public Chip lastGeneratedChip;

	public void StartStep()
	{
		throw new NotImplementedException();
	}

	public bool isSlotElementTouchable(int x, int y)
	{
		throw new NotImplementedException();
	}

	public void CheckClickInput(int x, int y)
	{
		throw new NotImplementedException();
	}
}
