// Builds what the scene Game held for the map: the pages the map opens (the level's popup with
// its number, stars, Play and friends ranking, not enough lives, loading), the lives button, the chapter cards with their list
// (MiniMap, MiniMapLocator) and the bag with its stamina item.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class MapPages
{
	public static void Build(Transform ui)
	{
		Transform map = ui.Find("Map");
		// The popups and the bag open over the map.
		map.GetComponent<CPanel>().pages.AddRange(new[] { "LevelSelectedPopup", "NotEnoughLives", "Bag" });

		Transform popup = SceneKit.Panel("LevelSelectedPopup", ui, "LevelSelectedPopup").transform;
		LevelInfo info = popup.gameObject.AddComponent<LevelInfo>();
		info.level = SceneKit.Label("Level", popup);
		info.stars = SceneKit.Label("Stars", popup);
		StarLevelButton play = SceneKit.Make<StarLevelButton>("Play", popup);
		play.GetComponent<Button>().onClick.AddPersistentListener(play.OnClick);
		// The level's friends ranking, with the way to add friends and to the world ranking.
		FriendPanel ranking = FriendPages.Ranking(SceneKit.Make<FriendPanel>("Ranking", popup));
		ranking.addButton = SceneKit.Button("AddFriends", ranking.contentTransform, () => UIAssistant.main.ShowPage("Friends")).gameObject;
		SceneKit.Button("World", popup, () => UIAssistant.main.ShowPage("WorldPanel"));
		Close(popup);

		Transform noLives = SceneKit.Panel("NotEnoughLives", ui, "NotEnoughLives").transform;
		SceneKit.Label("Text", noLives, "NotEnoughLives");
		Close(noLives);
		SceneKit.Label("Text", SceneKit.Panel("Loading", ui, "Loading").transform, "Loading");

		LivesButton lives = SceneKit.Make<LivesButton>("Lives", map);
		SceneKit.Set(lives, "commonLive", Counter("Count", lives.transform, "live").gameObject);
		SceneKit.Set(lives, "unlimitedLive", SceneKit.Label("Unlimited", lives.transform, "Unlimited").gameObject);

		// A chapter card a map section, in a scrolled list that opens at the chapter of the level reached.
		SceneKit.Button("MiniMapButton", map, () => UIAssistant.main.ShowPage("MiniMap"));
		Transform chapters = SceneKit.Panel("MiniMap", ui, "MiniMap").transform;
		MiniMapLocator locator = chapters.gameObject.AddComponent<MiniMapLocator>();
		locator.viewPointTransform = SceneKit.Make("ViewPoint", chapters).transform;
		locator.contentTransform = SceneKit.Make("Content", chapters).transform;
		int levels = ui.GetComponentInChildren<CommonHouseImp>(true).levelsTransform.childCount;
		for (int start = 1; start <= levels; start += GameMap.SectionLevels)
		{
			MiniMap card = SceneKit.Make<MiniMap>("Chapter" + (start / GameMap.SectionLevels + 1), locator.contentTransform);
			card.transform.localPosition = new Vector3(0, -start * 100f, 0);
			card.startLevel = start;
			card.endLevel = Math.Min(start + GameMap.SectionLevels - 1, levels);
			card.getStartText = SceneKit.Label("Stars", card.transform);
			card.totalStarText = SceneKit.Label("TotalStars", card.transform);
			card.endLevelText = SceneKit.Label("EndLevel", card.transform);
			card.slider = SceneKit.Make<Slider>("Progress", card.transform);
			card.player = SceneKit.Make<Image>("Player", card.transform).transform;
			SceneKit.Button("Open", card.transform, card.OnClick);
		}
		Close(chapters);

		// The bag on the map opens the bag page.
		map.Find("Bag").gameObject.AddComponent<Button>().onClick.AddPersistentListener(() => UIAssistant.main.ShowPage("Bag"));
		Transform bag = SceneKit.Panel("BagPage", ui, "Bag").transform;
		BagItem stamina = SceneKit.Make<BagItem>("Stamina", bag);
		stamina.ItemId = "stamina";
		stamina.isUsable = true;
		Counter("Count", stamina.transform, stamina.ItemId);
		SceneKit.Button("Use", stamina.transform, () => stamina.UseItem());
		Close(bag);
	}

	static void Close(Transform page)
	{
		SceneKit.Button("Close", page, () => UIAssistant.main.ShowPreviousPage());
	}

	static ItemCounter Counter(string name, Transform parent, string item)
	{
		ItemCounter counter = SceneKit.Make<ItemCounter>(name, parent);
		counter.itemId = item;
		return counter;
	}

	// The popup's labels of the level chosen (LevelProfile.main) and the stars its best score earned.
	class LevelInfo : MonoBehaviour
	{
		public Text level;
		public Text stars;

		void OnEnable()
		{
			level.text = LevelProfile.main.level.ToString();
			stars.text = LiveSystemAssistant.GetLevelStar(ProfileAssistant.main.local_profile.GetScore(LevelProfile.main.level)).ToString();
		}
	}
}
