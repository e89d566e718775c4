// The board's fly-away animations: crushed elements flying to their level target or to a point.
using System;
using UnityEngine;

public class AnimationAssistant : MonoBehaviour
{
	public static AnimationAssistant main;

	void Awake()
	{
		main = this;
	}

	public void FlyToTarget(GameObject element, int id, float delay)
	{
		throw new NotImplementedException();
	}

	public void FlyToPos(GameObject element, Vector3 position)
	{
		throw new NotImplementedException();
	}
}
