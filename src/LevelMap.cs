// The level map: loads a house's map, its level buttons, the map camera and the player's place on it; currentLevel is the level the map player stands at.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each house of HouseManager.houses has its map here, an object named as the house, holding the
/// house's level buttons (a HouseMapPlayerPath) and its map player. One map is shown at a time. The
/// map camera is the scroll of the shown map: a level is brought to the view point by moving the
/// map along y, as MiniMapLocator scrolls the chapters.
/// </summary>
public class LevelMap : MonoBehaviour
{
	public static LevelMap main;

	public int currentLevel;

	// The house maps, each named as its house.
	public List<GameObject> maps = new List<GameObject>();
	// Where the level the camera follows is brought to: the middle of the view.
	public Transform viewPoint;

	HouseImp house;
	GameObject map;
	HouseMapPlayerPath path;

	void Awake()
	{
		main = this;
		SnsSDKMgr.onFriendsChanged += UpdateFriendPlayer;
	}

	// The first pass goes into level 1 with only the house's data loaded: its map is loaded as well, so
	// that the level's end finds the map player where it stands.
	void Start()
	{
		if (path == null && HouseManager.main.GetCurrentHouse() != null)
			LoadHouseMap(HouseManager.main.GetCurrentHouseName(), false);
	}

	void OnDestroy()
	{
		SnsSDKMgr.onFriendsChanged -= UpdateFriendPlayer;
	}

	public void LoadHouseMap(string houseName)
	{
		LoadHouseMap(houseName, true);
	}

	// Shows the map of the house and puts the map level at the house's current level. With
	// needLoading the map is loaded anew even when it is already shown: it is switched off and on,
	// so the widgets on it refresh in their OnEnable.
	public void LoadHouseMap(string houseName, bool needLoading)
	{
		HouseImp newHouse = HouseManager.main.GetHouse(houseName);
		GameObject newMap = maps.Find(obj => obj != null && obj.name == houseName);
		if (newHouse == null || newMap == null)
		{
			Debug.LogError("LevelMap: no house map named " + houseName);
			return;
		}

		// The house whose map is shown is the house played.
		HouseManager.main.LoadHouseData(houseName);

		foreach (GameObject other in maps)
		{
			if (other != null && other != newMap)
				other.SetActive(false);
		}
		if (needLoading && newMap.activeSelf)
			newMap.SetActive(false);
		newMap.SetActive(true);

		house = newHouse;
		map = newMap;
		path = map.GetComponentInChildren<HouseMapPlayerPath>(true);
		currentLevel = house.GetCurrentLevel();
	}

	public LevelButton GetLevelButton(int level)
	{
		if (path == null)
			return null;
		Transform button = path.GetLevelButton(level);
		return button != null ? button.GetComponent<LevelButton>() : null;
	}

	// The camera follows the map player: it shows the level the player stands at.
	public void UpdateCameraPos()
	{
		ResetMapCameraAtLevel(currentLevel);
	}

	// Scrolls the shown map so that the level's button stands at the view point's height.
	public void ResetMapCameraAtLevel(int level)
	{
		if (path == null || viewPoint == null)
			return;
		Transform button = path.GetLevelButton(level);
		if (button == null)
			return;
		Vector3 diff = viewPoint.position - button.position;
		diff.x = 0;
		diff.z = 0;
		map.transform.position = map.transform.position + diff;
	}

	// Puts the map player at the button of the map level and the friends at theirs (the house places its own players).
	public void UpdateMapPlayer()
	{
		if (house != null)
			house.UpdateMapPlayer();
		UpdateFriendPlayer();
	}

	// The friends the server told of have moved: their markers follow.
	void UpdateFriendPlayer()
	{
		if (house != null)
			house.UpdateFriendPlayer();
	}
}
