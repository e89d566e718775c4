// Builds what the scene Game held: the managers and the UI canvas with its pages (the house map's page,
// account transfer, feedback, and the network waiting and error pages).
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	public static void Build()
	{
		// This has to come first, because later builders add their components to
		// SceneKit.content's object.
		SceneKit.content = Managers.Build().AddComponent<ContentAssistant>();

		GameObject ui = new GameObject("UI");
		ui.AddComponent<Canvas>();
		UIAssistant pages = ui.AddComponent<UIAssistant>();
		// The page first shown is LevelList, which the Map panel lists among its pages.
		pages.startPage = "LevelList";
		pages.tips = SceneKit.Make("Tips", ui.transform, false);
		SceneKit.Label("Text", pages.tips.transform);
		pages.forbidClick = SceneKit.Make("ForbidClick", ui.transform, false);

		// The names after the panel's own are the pages it stays shown under; MailPages adds more
		// to this list later.
		GameObject map = SceneKit.Panel("Map", ui.transform, "LevelList", "AccountTransfer", "Feedback", "NetWaiting", "NetOff");
		SceneKit.Button("AccountTransferButton", map.transform, () => UIAssistant.main.ShowPage("AccountTransfer"));
		SceneKit.Button("FeedbackButton", map.transform, () => UIAssistant.main.ShowPage("Feedback"));
		// GameMap makes the LevelMap and HouseManager that MailPages looks up later.
		GameMap.Build(ui.transform);
		WheelPages.Build(ui.transform);
		FieldPages.Build(ui.transform);

		// Where acquired items fly to on the map (the bag), with the layer shown while they fly.
		UIMain main = SceneKit.Make<UIMain>("UIMain", ui.transform);
		main.bag = SceneKit.Make("Bag", map.transform);
		main.modifyLayer = SceneKit.Make<Animator>("ModifyLayer", main.transform).gameObject.AddComponent<ModifyLayer>();
		FriendPages.Build(ui.transform);
		MapPages.Build(ui.transform);
		MailPages.Build(ui.transform);

		// Listing NetWaiting and NetOff keeps the transfer page shown under the waiting and error
		// pages.
		GameObject transfer = SceneKit.Panel("AccountTransfer", ui.transform, "AccountTransfer", "NetWaiting", "NetOff");
		AccountTransferPanel transferPanel = transfer.AddComponent<AccountTransferPanel>();
		// UpdateState runs whenever either field's input changes.
		SceneKit.Set(transferPanel, "huIdField", SceneKit.Input("HuId", transfer.transform, transferPanel.UpdateState));
		SceneKit.Set(transferPanel, "uniqueCodeField", SceneKit.Input("UniqueCode", transfer.transform, transferPanel.UpdateState));
		SceneKit.Set(transferPanel, "sendButton", SceneKit.Button("Send", transfer.transform, transferPanel.Send));
		SceneKit.Button("Close", transfer.transform, () => UIAssistant.main.ShowPreviousPage());

		GameObject feedback = SceneKit.Panel("Feedback", ui.transform, "Feedback", "NetWaiting", "NetOff");
		FeedbackPanel feedbackPanel = feedback.AddComponent<FeedbackPanel>();
		SceneKit.Set(feedbackPanel, "emailInputField", SceneKit.Input("Email", feedback.transform, feedbackPanel.UpdateState));
		SceneKit.Set(feedbackPanel, "contentInputField", SceneKit.Input("Content", feedback.transform, feedbackPanel.UpdateState));
		SceneKit.Set(feedbackPanel, "sendButton", SceneKit.Button("Send", feedback.transform, feedbackPanel.Send));
		SceneKit.Button("Close", feedback.transform, () => UIAssistant.main.ShowPreviousPage());

		// The waiting page has no button, so it can only be left through code.
		SceneKit.Label("Text", SceneKit.Panel("NetWaiting", ui.transform, "NetWaiting").transform, "NetWaiting");
		GameObject netOff = SceneKit.Panel("NetOff", ui.transform, "NetOff");
		SceneKit.Label("Text", netOff.transform, "NetOff");
		SceneKit.Button("OK", netOff.transform, () => UIAssistant.main.ShowPreviousPage());
		StorePages.Build(ui.transform);
		// LookPages scans the Close buttons that exist at this point, so Close buttons made after
		// this call get no back key.
		LookPages.Build(ui.transform);
		PiecePages.Build();
		BoosterPages.Build(ui.transform);
	}
}
