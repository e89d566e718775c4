// Builds the friends pages that the scene Game held: the Facebook panel (FaceBookPanel), the friends window with its
// tabs (add: nearby, find, QR card; rank: the level's friends; messages: friend requests and the chat), the world
// ranking (WorldPanel), the QR scan, the pages shown after a level when a friend was passed or beaten, the map's
// buttons that open them, and the rows that ContentAssistant hands out (ScoreMy, ScoreOther, PlayerNearby, FriendMessage).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Several fields are set through SceneKit.Set under member names built from object names, such as
/// addToggle or friendNameText, so renaming an object here also changes the member it is set into.
/// </summary>
public static class FriendPages
{
	// ui: the Game scene's UI canvas, with the map page and UIMain.
	public static void Build(Transform ui)
	{
		// Find returns null if there is no page named Map, so Build has to run after GameScene has
		// made the Map panel.
		Transform map = ui.Find("Map");
		SceneKit.Button("FaceBookButton", map, () => UIAssistant.main.ShowPage("FaceBookPanel"));
		// The button is kept because the message tab's friend badge is placed on it further down.
		Button friendsButton = SceneKit.Button("FriendsButton", map, () => UIAssistant.main.ShowPage("Friends"));

		GameObject fb = SceneKit.Panel("FaceBookPanel", ui, "FaceBookPanel");
		FBPanel fbPanel = fb.AddComponent<FBPanel>();
		Player(fb.transform);
		// Both the NotLogin and LoggedIn groups are created and handed to FBPanel, and FBPanel
		// decides which one shows.
		fbPanel.notLoginPanel = SceneKit.Make("NotLogin", fb.transform);
		SceneKit.Button("Connect", fbPanel.notLoginPanel.transform, fbPanel.Login);
		fbPanel.loggedInPanel = SceneKit.Make("LoggedIn", fb.transform);
		SceneKit.Button("Disconnect", fbPanel.loggedInPanel.transform, fbPanel.Logout);
		SceneKit.Button("Invite", fbPanel.loggedInPanel.transform, fbPanel.Invite);
		Close(fb.transform);

		// The friends window: FriendToggle shows one tab at a time.
		GameObject friends = SceneKit.Panel("Friends", ui, "Friends");
		FriendToggle tabs = friends.AddComponent<FriendToggle>();
		ToggleGroup group = friends.AddComponent<ToggleGroup>();
		// For "Add" the loop makes the toggle AddTab, sets it into addToggle, and sets the object
		// Add into addPanel; Rank and Message follow the same pattern.
		foreach (string name in new[] { "Add", "Rank", "Message" })
		{
			Toggle toggle = SceneKit.Make<Toggle>(name + "Tab", friends.transform);
			// Sharing one ToggleGroup keeps at most one tab toggle on at a time.
			toggle.group = group;
			SceneKit.Set(tabs, name.ToLower() + "Toggle", toggle);
			SceneKit.Set(tabs, name.ToLower() + "Panel", SceneKit.Make(name, friends.transform, false));
		}
		Close(friends.transform);
		// The tab is found by the name the loop gave it, so renaming an entry in that array breaks
		// this Find and the later ones.
		AddTab(friends.transform.Find("Add"));

		Transform rankTab = friends.transform.Find("Rank");
		rankTab.gameObject.AddComponent<RankPanel>();
		// Ranking sets contentTransform, so it has to run before the AddFriends button is placed
		// inside that content.
		FriendPanel friendPanel = Ranking(rankTab.gameObject.AddComponent<FriendPanel>());
		Button addFriends = SceneKit.Make<Button>("AddFriends", friendPanel.contentTransform);
		// ChangTab gets the fixed argument 1, which is stored with the listener rather than taken
		// from the click.
		addFriends.onClick.AddPersistentListener<int>(tabs.ChangTab, 1);
		friendPanel.addButton = addFriends.gameObject;
		SceneKit.Button("World", rankTab, () => UIAssistant.main.ShowPage("WorldPanel"));
		// The friends' keys are copied with ToList at each click, so the list matches the friends
		// known at that moment.
		SceneKit.Button("SendLives", rankTab, () => SnsSDKMgr.main.SendFriendLives(SnsSDKMgr.friends.Keys.ToList()));

		GameObject message = friends.transform.Find("Message").gameObject;
		MessagePanel messagePanel = message.AddComponent<MessagePanel>();
		// This cast needs the new object to carry a RectTransform; otherwise it throws
		// InvalidCastException.
		messagePanel.contentTransform = (RectTransform)SceneKit.Make("Requests", message.transform).transform;
		messagePanel.friendRed = SceneKit.Make("Red", friendsButton.transform, false);
		// MessageTab is the toggle the loop made from "Message" plus "Tab".
		messagePanel.messageRed = SceneKit.Make("Red", friends.transform.Find("MessageTab"), false);
		SceneKit.Button("AcceptAll", message.transform, messagePanel.clickAcceptAll);
		Chat(message.transform);

		GameObject world = SceneKit.Panel("WorldPanel", ui, "WorldPanel");
		Ranking(world.AddComponent<WorldPanel>());
		Close(world.transform);

		// Passing true also searches inactive children. UIMain has to exist already, which it does
		// because GameScene makes it before calling Build; otherwise main is null and the next
		// line throws.
		UIMain main = ui.GetComponentInChildren<UIMain>(true);
		// The scan view is opened by the Scan button through UIMain.ShowQRScan and closed by
		// HideQRScan.
		main.qrScanTrans = SceneKit.Make("QRScan", ui, false).transform;
		SceneKit.Make<PopDeviceCameraController>("DeviceCamera", main.qrScanTrans);
		SceneKit.Button("Close", main.qrScanTrans, main.HideQRScan);

		GameObject passed = SceneKit.Panel("FaceBook_FriendPassed", ui, "FaceBook_FriendPassed");
		SnsFriendPassed friendPassed = passed.AddComponent<SnsFriendPassed>();
		friendPassed.playerObj = Player(passed.transform);
		friendPassed.friendObj = Friend(passed.transform);
		friendPassed.text = SceneKit.Label("Text", passed.transform);
		Close(passed.transform);

		GameObject beaten = SceneKit.Panel("FaceBook_FriendBeaten", ui, "FaceBook_FriendBeaten");
		SnsPassedFriendScore friendBeaten = beaten.AddComponent<SnsPassedFriendScore>();
		friendBeaten.player = Player(beaten.transform);
		friendBeaten.friend = Friend(beaten.transform);
		// Each label name becomes a member name with its first letter lowered and Text appended,
		// so FriendName becomes friendNameText and PlayerRank becomes playerRankText. The names
		// must not be empty, or label[0] throws.
		foreach (string label in new[] { "FriendName", "PlayerScore", "FriendScore", "PlayerRank", "FriendRank", "Passed" })
			SceneKit.Set(friendBeaten, char.ToLower(label[0]) + label.Substring(1) + "Text", SceneKit.Label(label, beaten.transform));
		Close(beaten.transform);

		Templates();
	}

	static void Close(Transform page)
	{
		// LookPages later finds buttons named Close whose parent holds a CPanel and gives them the
		// back key, so the name Close matters.
		SceneKit.Button("Close", page, () => UIAssistant.main.ShowPreviousPage());
	}

	// The player's SNS identity with its picture.
	static SnsPlayerInfo Player(Transform parent)
	{
		SnsPlayerInfo player = SceneKit.Make<SnsPlayerInfo>("Player", parent);
		// The picture is given the info object it belongs to, so the image follows that player's
		// identity.
		SceneKit.Make<SnsUserImage>("Picture", player.transform).userInfo = player;
		return player;
	}

	static SnsUserInfo Friend(Transform parent)
	{
		SnsUserInfo friend = SceneKit.Make<SnsUserInfo>("Friend", parent);
		// The same picture setup as Player, but on a plain SnsUserInfo for the friend being
		// compared.
		SceneKit.Make<SnsUserImage>("Picture", friend.transform).userInfo = friend;
		return friend;
	}

	// Nearby players (a page a player), find by id, the QR card, share, copy id and the QR scan.
	static void AddTab(Transform tab)
	{
		AddFriendPanel panel = tab.gameObject.AddComponent<AddFriendPanel>();
		panel.defaultSprite = SceneKit.Blank("DefaultHead");
		PageScroll nearby = SceneKit.Make<PageScroll>("Nearby", tab);
		nearby.width = 600f;
		panel.contentTransform = (RectTransform)SceneKit.Make("Content", nearby.transform).transform;
		// The same Content transform is AddFriendPanel's contentTransform and the PageScroll's
		// content, so the rows the panel fills in are the ones the scroll pages through.
		SceneKit.Set(nearby, "content", panel.contentTransform);
		SceneKit.Button("Share", tab, panel.clickAdd1);
		SceneKit.Button("FindId", tab, panel.clickAdd2);
		SceneKit.Button("MyQRCard", tab, panel.clickAdd3);
		SceneKit.Button("Copy", tab, panel.clickCopy);
		SceneKit.Button("Scan", tab, () => UIMain.main.ShowQRScan());

		// The Find, Player and QRCard groups are made with false and closed through
		// AddFriendPanel's own hide methods rather than ShowPreviousPage.
		panel.findPanel = SceneKit.Make("Find", tab, false);
		InputField id = SceneKit.Make<InputField>("Id", panel.findPanel.transform);
		// In this chained assignment, one label is both the InputField's text component and
		// findId, so findId shows what the player typed.
		panel.findId = id.textComponent = SceneKit.Label("Text", id.transform);
		panel.myId = SceneKit.Label("MyId", panel.findPanel.transform);
		SceneKit.Button("Search", panel.findPanel.transform, panel.clickFind);
		SceneKit.Button("Close", panel.findPanel.transform, panel.hideFindPanel);

		panel.addNearbyPanel = SceneKit.Make("Player", tab, false);
		panel.nearbyImage = SceneKit.Make<Image>("Picture", panel.addNearbyPanel.transform);
		panel.nearbyName = SceneKit.Label("Name", panel.addNearbyPanel.transform);
		panel.nearbyLevel = SceneKit.Label("Level", panel.addNearbyPanel.transform);
		SceneKit.Button("Add", panel.addNearbyPanel.transform, panel.SendAddNearbyRequest);
		SceneKit.Button("Close", panel.addNearbyPanel.transform, panel.hideAddNearby);

		panel.scanPanel = SceneKit.Make("QRCard", tab, false);
		// The card's Share calls FriendAddQRPanel, while its Close calls AddFriendPanel.
		FriendAddQRPanel card = panel.scanPanel.AddComponent<FriendAddQRPanel>();
		panel.scanImage = SceneKit.Make<Image>("Picture", card.transform);
		panel.scanName = SceneKit.Label("Name", card.transform);
		SceneKit.Make<Image>("QRCode", card.transform);
		SceneKit.Button("Share", card.transform, card.Share);
		SceneKit.Button("Close", card.transform, panel.hideScanPanel);
	}

	// The player's own row over the ScoreScroll of ranking rows, as FriendPanel and WorldPanel hold them.
	internal static T Ranking<T>(T panel) where T : MonoBehaviour
	{
		// Because this is generic, FriendPanel and WorldPanel each get the same layout under the
		// same member names: myRank, rankBack, rank, image, name, score and contentTransform.
		GameObject my = SceneKit.Make("MyRank", panel.transform);
		GameObject rankBack = SceneKit.Make("RankBack", my.transform);
		SceneKit.Set(panel, "myRank", my);
		SceneKit.Set(panel, "rankBack", rankBack);
		// The rank label sits under RankBack inside MyRank, so hiding rankBack also hides the
		// rank.
		SceneKit.Set(panel, "rank", SceneKit.Label("Rank", rankBack.transform));
		SceneKit.Set(panel, "image", SceneKit.Make<Image>("Picture", my.transform));
		SceneKit.Set(panel, "name", SceneKit.Label("Name", my.transform));
		SceneKit.Set(panel, "score", SceneKit.Label("Score", my.transform));
		ScoreScroll scroll = SceneKit.Make<ScoreScroll>("Scroll", panel.transform);
		Transform content = SceneKit.Make("Content", scroll.transform).transform;
		SceneKit.Set(scroll, "content", content);
		// The scroll and the panel share one content transform.
		SceneKit.Set(panel, "contentTransform", content);
		return panel;
	}

	// The chat lines, polled by PopMsgManager while shown, and a line to send.
	static void Chat(Transform tab)
	{
		PopMsgManager chat = SceneKit.Make<PopMsgManager>("Chat", tab);
		Text lines = SceneKit.Label("Lines", chat.transform);
		InputField text = SceneKit.Make<InputField>("Text", chat.transform);
		// The field's text is read at the moment of the click, not when the button is built.
		SceneKit.Button("Send", chat.transform, () => PopMsgManager.main.SendChatMessage(text.text));
		// This subscribes to a static event. Once the Text has been destroyed, Unity's bool test
		// on it is false, so a reply arriving after that writes nothing.
		PopMsgManager.onGetMessageSuccess += () =>
		{
			if (lines)
				lines.text = string.Join("\n", PopMsgManager.main.GetMessages(-1).Select(m => m.userId + ": " + m.content));
		};
	}

	static void Templates()
	{
		// ScoreMy and ScoreOther get the same structure and differ only in template name.
		foreach (string name in new[] { "ScoreMy", "ScoreOther" })
		{
			ScoreItem score = SceneKit.Template(name).AddComponent<ScoreItem>();
			score.rankText = SceneKit.Label("Rank", score.transform);
			score.image = SceneKit.Make<Image>("Picture", score.transform);
			score.nameText = SceneKit.Label("Name", score.transform);
			score.scoreText = SceneKit.Label("Score", score.transform);
		}

		AddFriendItem nearby = SceneKit.Template("PlayerNearby").AddComponent<AddFriendItem>();
		nearby.image = SceneKit.Make<Image>("Picture", nearby.transform);
		nearby.text2 = SceneKit.Label("Name", nearby.transform);
		// text1 holds the level label and text2 the name label.
		nearby.text1 = SceneKit.Label("Level", nearby.transform);
		// The Button goes on the row itself, so tapping anywhere on a nearby player calls click.
		nearby.gameObject.AddComponent<Button>().onClick.AddPersistentListener(nearby.click);

		FriendMessageItem request = SceneKit.Template("FriendMessage").AddComponent<FriendMessageItem>();
		request.image = SceneKit.Make<Image>("Picture", request.transform);
		request.name = SceneKit.Label("Name", request.transform);
		SceneKit.Button("Yes", request.transform, request.ClickYes);
		SceneKit.Button("No", request.transform, request.ClickNo);
	}
}
