// Builds the wheel and ad objects that the scene Game held: on the map the wheel button (pulsing while a spin is
// due) and the ad button for a life (shown while ads are left and lives are missing), the WheelPanel page with its
// wheel of six parts, pointer, lights, prize and the Spin, Claim and ad buttons, the item icons the wheel shows
// and flies to the bag, and the wheel's parts in the settings.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using PopFish;

public static class WheelPages
{
	// The parts as the Inspector held them (wheelId, itemType, itemCount): the server's wheel items.
	static readonly int[,] parts = { { 1, 1, 5 }, { 2, 12, 1 }, { 3, 13, 1 }, { 4, 14, 2 }, { 5, 11, 1 }, { 6, 15, 3 } };

	// One turn of the wheel's clip, part k under the pointer in its k-th sixth. Slowing down from full speed
	// the clip runs 3.3 s (Wheel: 199 fixed steps of 1/30 s, the speed falling from 1 to 0) and about half a
	// frame more: two turns, so the slowdown that a part's OnSelectChange starts stops on that part.
	public const float Turn = 3.3167f / 2;

	public static void Build(Transform ui)
	{
		Transform map = ui.Find("Map");
		PopSettingAssistant settings = SceneKit.content.GetComponent<PopSettingAssistant>();

		WheelButton wheelButton = Clickable<WheelButton>("WheelButton", map, b => b.OnClick);
		wheelButton.gameObject.AddComponent<Animation>().AddClip(Clip(1f, WrapMode.Loop), "WheelButton");

		DinaVisible adsGold = SceneKit.Make<DinaVisible>("AdsGold", map);
		adsGold.keys = new[] { "AdsGoldButton" };
		adsGold.updateDelay = 1f;
		adsGold.targetGameObject = Clickable<AdsGoldButton>("AdsGoldButton", adsGold.transform, b => b.OnClick).gameObject;
		adsGold.targetGameObject.AddComponent<AdsButton>();

		GameObject page = SceneKit.Panel("WheelPanel", ui, "WheelPanel", "NetWaiting", "NetOff");
		WheelPanel panel = page.AddComponent<WheelPanel>();
		panel.wheel = SceneKit.Make<Wheel>("Wheel", page.transform);
		AnimationClip turn = Clip(Turn, WrapMode.Loop);
		for (int k = 1; k <= parts.GetLength(0); k++)
		{
			settings.wheelItems.Add(new WheelItem { wheelId = parts[k - 1, 0], itemType = parts[k - 1, 1], itemCount = parts[k - 1, 2] });
			string item = ((ItemType)parts[k - 1, 1]).ConvertItemTypeString();
			SceneKit.Template("Icon_" + item).AddComponent<Image>().sprite = SceneKit.Blank(item);
			panel.wheel.parts.Add(Part("Part" + k, panel.wheel.transform));
			panel.wheel.parts[k - 1].partId = k;
			turn.AddEvent(new AnimationEvent { time = (k - 1) * Turn / 6, functionName = "OnPointerHit" });
			turn.AddEvent(new AnimationEvent { time = (k - 0.5f) * Turn / 6, functionName = "OnSelectChange", intParameter = k });
		}
		panel.wheel.mWheelAni = panel.wheel.gameObject.AddComponent<Animation>();
		panel.wheel.mWheelAni.AddClip(turn, "Wheel");
		panel.wheel.mWheelPointer = SceneKit.Make<Animator>("WheelPointer", page.transform).gameObject.AddComponent<WheelPointer>();
		panel.lightAni = SceneKit.Make<Animation>("Light", page.transform);
		panel.lightAni.AddClip(Clip(1f, WrapMode.Loop), "WheelLight");
		panel.lightAni.AddClip(Clip(1f, WrapMode.Once), "WheelLightEnd");
		panel.wheelWinPart = Part("WinPart", page.transform);
		panel.wheelWinPartAni = panel.wheelWinPart.gameObject.AddComponent<Animator>();
		panel.playButton = SceneKit.Button("Spin", page.transform, panel.PlayWheel);
		panel.playbuttonText = SceneKit.Label("Text", panel.playButton.transform, "Spin");
		panel.claimObj = SceneKit.Make("ClaimPanel", page.transform);
		SceneKit.Button("Claim", panel.claimObj.transform, panel.Claim);
		SceneKit.Button("ShowAds", panel.claimObj.transform, panel.ShowAd).gameObject.AddComponent<AdsButton>();
		panel.disablePanel = SceneKit.Make("Disable", page.transform).transform;
		SceneKit.Label("Text", panel.disablePanel, "WheelDisable");
		SceneKit.Button("Close", page.transform, () => UIAssistant.main.ShowPreviousPage());
	}

	// A button whose click goes to a method of the component T beside it.
	static T Clickable<T>(string name, Transform parent, Func<T, UnityAction> onClick) where T : Component
	{
		Button button = SceneKit.Make<Button>(name, parent);
		T target = button.gameObject.AddComponent<T>();
		button.onClick.AddPersistentListener(onClick(target));
		return target;
	}

	static WheelPart Part(string name, Transform parent)
	{
		WheelPart part = SceneKit.Make<WheelPart>(name, parent);
		part.image = part.gameObject.AddComponent<Image>();
		part.itemName = SceneKit.Label("Count", part.transform);
		return part;
	}

	static AnimationClip Clip(float length, WrapMode wrapMode)
	{
		return new AnimationClip { length = length, wrapMode = wrapMode };
	}
}
