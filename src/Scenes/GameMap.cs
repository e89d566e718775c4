// Builds the map objects that the scene Game held: the HouseManager with its CommonHouse house, and
// on the map page the LevelMap with the CommonHouse map (map sections, level buttons with their stars and locks,
// palaces, the map player, the friends' markers).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameMap
{
	// Levels a map section holds (each section ends in a palace).
	public const int SectionLevels = 5;
	// Distance between two level buttons along the map, and their offset to either side.
	public const float LevelStep = 300f;
	public const float LevelSide = 150f;

	// The base levels that ship with the game (Data/Levels.json), as the scene's Level objects held them.
	[System.Serializable]
	class LevelFile
	{
		public List<LevelProfile> levels = new List<LevelProfile>();
	}

	// ui: the Game scene's UI canvas, which already holds the map page's panel "Map".
	public static void Build(Transform ui)
	{
		Transform page = ui.Find("Map");
		List<LevelProfile> profiles = JsonUtility.FromJson<LevelFile>(SceneKit.Data("Levels.json")).levels;
		int Levels = profiles.Count;

		LevelMap levelMap = SceneKit.Make<LevelMap>("LevelMap", page);
		levelMap.transform.SetAsFirstSibling();
		levelMap.viewPoint = SceneKit.Make("ViewPoint", levelMap.transform).transform;

		GameObject map = SceneKit.Make("CommonHouse", levelMap.transform);
		levelMap.maps.Add(map);
		HouseMapPlayerPath path = map.AddComponent<HouseMapPlayerPath>();

		// The map's art, section after section, each starting at the connector of the one before
		// (as HouseMapPathCreate lays them out).
		Transform locationContent = SceneKit.Make("Locations", map.transform).transform;
		List<MapLocation> locations = new List<MapLocation>();
		for (int i = 0; i * SectionLevels < Levels; i++)
		{
			MapLocation location = SceneKit.Make<MapLocation>("Location" + (i + 1), locationContent);
			location.transform.localPosition = new Vector3(0, i * SectionLevels * LevelStep, 0);
			location.nextLocationConnector = SceneKit.Make("Connector", location.transform).transform;
			location.nextLocationConnector.localPosition = new Vector3(0, SectionLevels * LevelStep, 0);
			locations.Add(location);
		}

		// The level buttons, named by level number, and the palace at the end of each section,
		// named by that section's last level: what HouseMapPathCreate makes from the sections.
		path.buttonContent = SceneKit.Make("Buttons", map.transform).transform;
		path.palaceContent = SceneKit.Make("Palaces", map.transform).transform;
		for (int level = 1; level <= Levels; level++)
		{
			Vector3 position = new Vector3(level % 2 == 1 ? -LevelSide : LevelSide, (level - 1) * LevelStep, 0);
			LevelButton button = SceneKit.Make<LevelButton>(level.ToString(), path.buttonContent);
			button.gameObject.AddComponent<Button>().onClick.AddPersistentListener(button.OnClick);
			button.transform.localPosition = position;
			SceneKit.Label("Number", button.transform, level.ToString());
			for (int star = 1; star <= 3; star++)
				button.stars.Add(SceneKit.Make<Image>("Star" + star, button.transform).gameObject);
			button.locker = SceneKit.Make<Image>("Lock", button.transform).gameObject;
			if (level % SectionLevels == 0 || level == Levels)
			{
				GameObject palace = SceneKit.Make(level.ToString(), path.palaceContent);
				palace.transform.localPosition = position + new Vector3(0, LevelStep / 2, 0);
				button.mapPalace = palace;
			}
		}

		HouseMapPlayer player = SceneKit.Make<HouseMapPlayer>("Player", map.transform);
		player.gameObject.AddComponent<Image>().sprite = SceneKit.Blank("MapPlayer");

		// The friends' markers: a friend's picture and name.
		FriendsMap friends = SceneKit.Make<FriendsMap>("Friends", map.transform);
		friends.path = path;
		friends.friendTemplate = SceneKit.Template("FriendPlayer").AddComponent<FriendPlayer>();
		friends.friendTemplate.info = friends.friendTemplate.gameObject.AddComponent<SnsUserInfo>();
		friends.friendTemplate.gameObject.AddComponent<SnsUserImage>().userInfo = friends.friendTemplate.info;
		SceneKit.Label("Name", friends.friendTemplate.transform);

		HouseManager houseManager = SceneKit.Make<HouseManager>("HouseManager", ui);
		CommonHouseImp common = SceneKit.Make<CommonHouseImp>("CommonHouse", houseManager.transform);
		common.locations = locations;
		common.levelsTransform = SceneKit.Make("Levels", common.transform).transform;
		foreach (LevelProfile profile in profiles)
			SceneKit.Make<Level>("Level" + profile.level, common.levelsTransform).profile = profile;
		common.path = path;
		common.player = player;
		common.friendsMap = friends;
		common.levelUI = "LevelList";
		common.levelButton = "LevelButton";
		houseManager.houses = new List<HouseData> { new HouseData { name = "CommonHouse", imp = common } };
	}
}
