// Builds the mailbox, gift and event objects that the scene Game held: the assistants of the mails, the gifts (with the
// map's gifts), the booster unlocks, the events and the purchase rewards, and the check-in days; on the map the
// mailbox button with its badge, the DinaVisible buttons of the tree house event, the purchase-reward offer and the
// check-in, and the palaces that show their map's completion; the pages MyGift (a MyGiftItem row a mail), Gift,
// LevelUpWin, BoosterUnlock and Map1Complete; the tree house, the second house, with its map and pages.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using RalbeVo;
using PopFish;

public static class MailPages
{
	// The stages of the tree house's map.
	const int TreeLevels = 3;

	public static void Build(Transform ui)
	{
		GameObject managers = SceneKit.content.gameObject;
		managers.AddComponent<PopMailManager>();
		managers.AddComponent<PopPurchaseRewardAssistant>();
		GiftUnlockAssistant gifts = managers.AddComponent<GiftUnlockAssistant>();
		gifts.giftSprite = SceneKit.Blank("Gift");
		gifts.livesSprite = SceneKit.Blank("Lives");
		gifts.mapGifts.Add(new MapGift { level = 7, type = (int)GiftUnlock.GiftType.Gift, gifts = { { "1", 5 }, { "14", 1 } } });
		managers.AddComponent<ItemUnlockAssistant>().itemUnlocks.Add(
			new ItemUnlock { level = 6, item = "cleaner", itemCount = 1, unlockMark = "item_unlock6", showBooster = "cleaner" });
		PopSettingAssistant settings = managers.GetComponent<PopSettingAssistant>();
		settings.checkinDays = new List<PopCheckIn>();
		for (int day = 1; day <= 7; day++)
			settings.checkinDays.Add(new PopCheckIn { day = day });

		// On an object after the UI's, so that it asks the server after the mailbox button does: PopMailManager takes
		// the first reply that comes as its own.
		SceneKit.Make<PopEventDataAssistant>("PopEventDataAssistant", ui);

		Transform map = ui.Find("Map");
		map.GetComponent<CPanel>().pages.AddRange(new[] { "MyGift", "Gift", "LevelUpWin", "BoosterUnlock", "Map1Complete", "LevelUpChallenge", "TreeHouseWin" });
		// The mailbox button shows with the map, but not under the waiting and network-error signs: it asks for the mails
		// whenever it shows, and that request would come between a page's request and its reply.
		MyGiftButton giftButton = SceneKit.Button("MyGiftButton", ui, () => UIAssistant.main.ShowPage("MyGift"), false).gameObject.AddComponent<MyGiftButton>();
		giftButton.gameObject.AddComponent<CPanel>().pages.AddRange(map.GetComponent<CPanel>().pages.Where(p => p != "NetWaiting" && p != "NetOff"));
		giftButton.redTransform = SceneKit.Label("Badge", giftButton.transform, "New").transform;
		Dina("TreeHouseButton", map, () => HouseManager.main.LoadHouse("TreeHouse"));
		Dina("PuchaseRewardButton", map, null);
		Dina("CheckInButton", map, null);

		GameObject mailbox = SceneKit.Panel("MyGift", ui, "MyGift", "Gift");
		MyGiftPanel panel = mailbox.AddComponent<MyGiftPanel>();
		panel.giftScrollView = SceneKit.Make<MyGiftScrollView>("List", mailbox.transform);
		panel.giftScrollView.contentTransform = (RectTransform)SceneKit.Make("Content", panel.giftScrollView.transform).transform;
		MyGiftItem row = SceneKit.Template("MyGiftItem").AddComponent<MyGiftItem>();
		row.title = SceneKit.Label("Title", row.transform);
		row.content = SceneKit.Label("Content", row.transform);
		row.giftPanel = SceneKit.Make("Gift", row.transform);
		row.gridGroup = row.giftPanel.AddComponent<GridLayoutGroup>();
		row.livesPanel = SceneKit.Make("Lives", row.transform, false);
		SceneKit.Button("Claim", row.transform, row.Claim);
		panel.giftScrollView.itemTemplate = row;
		SceneKit.Button("ClaimAll", mailbox.transform, panel.SendGetAllGift);
		Close(mailbox.transform);

		TreeHouse(ui);
		foreach (string name in new[] { "Gift", "BoosterUnlock" })
		{
			Transform page = Page(ui, name).transform;
			SceneKit.Make<Text>("Shown", page).gameObject.AddComponent<ParamLabel>();
			Close(page);
		}

		GameObject box = Page(ui, "LevelUpWin");
		LevelUpWinPanel levelUp = box.AddComponent<LevelUpWinPanel>();
		levelUp.boxAnimation = Animated("Box", box.transform, "LevelUpBoxOpen");
		levelUp.itemAnimation = Animated("Items", box.transform, "LevelUpItem");
		for (int i = 1; i <= 3; i++)
		{
			WheelPart part = SceneKit.Make<WheelPart>("Item" + i, levelUp.itemAnimation.transform);
			part.image = part.gameObject.AddComponent<Image>();
			part.itemName = SceneKit.Label("Count", part.transform);
			levelUp.parts.Add(part);
		}
		levelUp.openButton = SceneKit.Button("Open", box.transform, levelUp.Open);
		levelUp.claimButton = SceneKit.Button("Claim", box.transform, () => UIAssistant.main.ShowPreviousPage());

		// A palace shows the completion picture of its map section.
		MapCompleteShow complete = Page(ui, "Map1Complete").AddComponent<MapCompleteShow>();
		SceneKit.Button("Close", complete.transform, complete.OnClose);
		Transform palaces = ui.GetComponentInChildren<HouseMapPlayerPath>(true).palaceContent;
		for (int i = 0; i < palaces.childCount; i++)
		{
			string picture = "Map" + (i + 1) + "Complete";
			SceneKit.Template(picture).AddComponent<Text>().text = picture;
			palaces.GetChild(i).gameObject.AddComponent<Button>().onClick.AddPersistentListener(() => UIAssistant.main.ShowPage("Map1Complete", picture));
		}
	}

	// The tree house: its map of stages up to the palace of the rewards, with a way home, and its house, whose levels
	// (copies of the first base levels) the event names by number; the LevelUpChallenge page of its stages and the
	// TreeHouseWin page of its rewards.
	static void TreeHouse(Transform ui)
	{
		LevelMap levelMap = ui.GetComponentInChildren<LevelMap>(true);
		GameObject map = SceneKit.Make("TreeHouse", levelMap.transform, false);
		levelMap.maps.Add(map);
		HouseMapPlayerPath path = map.AddComponent<HouseMapPlayerPath>();
		path.buttonContent = SceneKit.Make("Buttons", map.transform).transform;
		path.palaceContent = SceneKit.Make("Palaces", map.transform).transform;
		HouseManager houses = ui.GetComponentInChildren<HouseManager>(true);
		TreeHouseImp tree = SceneKit.Make<TreeHouseImp>("TreeHouse", houses.transform);
		tree.levelsTransform = SceneKit.Make("Levels", tree.transform).transform;
		Transform commonLevels = ((CommonHouseImp)houses.houses[0].imp).levelsTransform;
		Transform challenge = Page(ui, "LevelUpChallenge").transform;
		for (int level = 1; level <= TreeLevels; level++)
		{
			LevelButton button = SceneKit.Make<LevelButton>(level.ToString(), path.buttonContent);
			button.gameObject.AddComponent<Button>().onClick.AddPersistentListener(button.OnClick);
			button.transform.localPosition = new Vector3(0, (level - 1) * GameMap.LevelStep, 0);
			SceneKit.Label("Number", button.transform, level.ToString());
			SceneKit.Make<Level>("Level" + level, tree.levelsTransform).profile = commonLevels.GetChild(level - 1).GetComponent<Level>().profile.GetClone();
			LevelUpChallengeButton stage = SceneKit.Make<LevelUpChallengeButton>("Stage" + level, challenge);
			stage.id = level;
			stage.completeMark = SceneKit.Label("Done", stage.transform, "Done").transform;
			stage.completeBtn = SceneKit.Label("Number", stage.transform, level.ToString()).transform;
			stage.playMark = SceneKit.Label("Here", stage.transform, "Here").transform;
		}
		SceneKit.Make(TreeLevels.ToString(), path.palaceContent).transform.localPosition = new Vector3(0, TreeLevels * GameMap.LevelStep, 0);
		SceneKit.Button("Home", map.transform, () => HouseManager.main.LoadHouse("CommonHouse"));
		tree.path = path;
		tree.player = SceneKit.Make<HouseMapPlayer>("Player", map.transform);
		tree.locations = new List<MapLocation>();
		tree.levelUI = "LevelList";
		tree.levelButton = "LevelButton";
		houses.houses.Add(new HouseData { name = "TreeHouse", imp = tree });

		StarLevelButton play = SceneKit.Make<StarLevelButton>("Play", challenge);
		play.GetComponent<Button>().onClick.AddPersistentListener(play.OnClick);
		Close(challenge);
		Transform win = Page(ui, "TreeHouseWin").transform;
		SceneKit.Make<Text>("Shown", win).gameObject.AddComponent<ParamLabel>();
		Close(win);
	}

	// A page of its own name with a label of that name.
	static GameObject Page(Transform ui, string name)
	{
		GameObject page = SceneKit.Panel(name, ui, name);
		SceneKit.Label("Text", page.transform, name);
		return page;
	}

	static void Close(Transform page)
	{
		SceneKit.Button("Close", page, () => UIAssistant.main.ShowPreviousPage());
	}

	static Animation Animated(string name, Transform parent, string clip)
	{
		Animation animation = SceneKit.Make<Animation>(name, parent);
		animation.AddClip(new AnimationClip { length = 0.5f }, clip);
		return animation;
	}

	// What the page shows: the items of its page parameter, or the booster it names.
	class ParamLabel : MonoBehaviour
	{
		void OnEnable()
		{
			object param = UIAssistant.main.GetCurrentPageParam();
			List<GameItemWithNum> items = param as List<GameItemWithNum>;
			GetComponent<Text>().text = items == null ? param as string ?? "" : string.Join(" ", items.Select(i => i.itemId + " x" + i.itemNum));
		}
	}

	// A button on the map that DinaVisible shows while its rule (the key, the button's name) holds.
	static void Dina(string key, Transform map, UnityAction onClick)
	{
		DinaVisible visible = SceneKit.Make<DinaVisible>(key.Replace("Button", ""), map);
		visible.keys = new[] { key };
		visible.updateDelay = 1f;
		visible.targetGameObject = SceneKit.Make<Button>(key, visible.transform).gameObject;
		if (onClick != null)
			visible.targetGameObject.GetComponent<Button>().onClick.AddPersistentListener(onClick);
	}
}
