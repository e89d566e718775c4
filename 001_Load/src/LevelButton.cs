// A level's button on the map; mapPalace is the palace that ends its map section, if it has one.
using System;
using UnityEngine;

public class LevelButton : MonoBehaviour
{
	public GameObject mapPalace;

	public void PlayMoveEndAnimation()
	{
		throw new NotImplementedException();
	}
}
