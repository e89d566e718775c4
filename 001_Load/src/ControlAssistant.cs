// The board's touch input; boosters turn it off (enabled) while they read their own tap.
using System;
using UnityEngine;
using PopFish;

public class ControlAssistant : MonoBehaviour
{
	public static ControlAssistant main;

	void Awake()
	{
		main = this;
	}

	public Slot GetSlotFromTouch()
	{
		throw new NotImplementedException();
	}
}
