// The player's figure on the house map: walks from one level button to the next, or by way of a section's palace.
using System;
using UnityEngine;

public class HouseMapPlayer : MonoBehaviour
{
	public void Move(Transform from, Transform to, Action callback)
	{
		Move(from, to, callback, true);
	}

	public void Move(Transform from, Transform to, Action callback, bool followPath)
	{
		throw new NotImplementedException();
	}

	public void MoveToPalace(LevelButton button, Transform from, Transform palace, Transform to, Action callback)
	{
		throw new NotImplementedException();
	}
}
