// The level map: loads a house's map, its level buttons, the map camera and the player's place on it; currentLevel is the level the map player stands at.
using System;
using UnityEngine;

public class LevelMap : MonoBehaviour
{
	public static LevelMap main;

	public int currentLevel;

	void Awake()
	{
		main = this;
	}

	public void LoadHouseMap(string houseName)
	{
		LoadHouseMap(houseName, true);
	}

	public void LoadHouseMap(string houseName, bool needLoading)
	{
		throw new NotImplementedException();
	}

	public LevelButton GetLevelButton(int level)
	{
		throw new NotImplementedException();
	}

	public void UpdateCameraPos()
	{
		throw new NotImplementedException();
	}

	public void ResetMapCameraAtLevel(int level)
	{
		throw new NotImplementedException();
	}

	public void UpdateMapPlayer()
	{
		throw new NotImplementedException();
	}
}
