// Builds what the scene SplashScene held: the Canvas with the loading page, the tips and the start page
// of the channel build (StartPage with SDKCenter) or of the SNS build (StartPageSns), and the managers.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class SplashScene
{
	/// <summary>
	/// sns and sdk are read in Build and BuildChannel, so set them before Build runs. sdk is only
	/// used by the channel build.
	/// </summary>
	public static bool sns;
	public static SDKCenter.SDKType sdk = SDKCenter.SDKType.YSDK;

	public static void Build()
	{
		Transform canvas = SceneKit.Make("Canvas", null).transform;
		canvas.gameObject.AddComponent<Canvas>();

		GameObject page = SceneKit.Make("LoadingPage", canvas);
		LoadingPage loading = page.AddComponent<LoadingPage>();
		loading.image = page.GetComponent<Image>();
		loading.text = SceneKit.Label("Tip", page.transform);
		loading.texts = new List<string> { "LoadingTip1", "LoadingTip2", "LoadingTip3" };
		loading.sprites = new List<Sprite> { SceneKit.Blank("loading_1"), SceneKit.Blank("loading_2"), SceneKit.Blank("loading_3") };

		GameObject tipsObject = SceneKit.Make("Tips", canvas, false);
		Tips tips = tipsObject.AddComponent<Tips>();
		tips.textComponent = SceneKit.Label("Text", tipsObject.transform);

		// The managers are built after the loading page and tips exist, and before either start
		// page.
		Managers.Build();
		if (sns) BuildSns(canvas);
		else BuildChannel(canvas);
	}

	static void BuildChannel(Transform canvas)
	{
		SDKCenter center = new GameObject("SDKCenter").AddComponent<SDKCenter>();
		center.CurrentSDK = sdk;
		// YSDK gives "sdk.channel.YSDKController". MeiZu is mapped to MeizuSDK, giving
		// "sdk.channel.MeizuSDKController".
		center.JavaCalssName = "sdk.channel." + (sdk == SDKCenter.SDKType.MeiZu ? "MeizuSDK" : sdk.ToString()) + "Controller";
		center.CmdLogin = true;

		StartPage start = new GameObject("StartPage").AddComponent<StartPage>();
		start.slider = SceneKit.Make<Slider>("Slider", canvas);
		start.startButton = SceneKit.Make("StartButton", canvas, false);
		SceneKit.Button("Start", start.startButton.transform, start.StartGame);
		// QQ, WeChat and Guest map to login types one, two and three.
		SceneKit.Button("QQ", start.startButton.transform, start.StartGameLoginTypeOne);
		SceneKit.Button("WeChat", start.startButton.transform, start.StartGameLoginTypeTwo);
		SceneKit.Button("Guest", start.startButton.transform, start.StartGameLoginTypeThree);
		start.updateDialog = UpdateDialog(canvas, start.UpdateVersion);
	}

	static void BuildSns(Transform canvas)
	{
		StartPageSns start = new GameObject("StartPage").AddComponent<StartPageSns>();
		start.slider = SceneKit.Make<Slider>("Slider", canvas);
		start.startButton = SceneKit.Button("Start", canvas, start.StartGame, false).gameObject;
		start.loginMethodPanel = SceneKit.Make("LoginMethod", canvas, false);
		SceneKit.Button("Facebook", start.loginMethodPanel.transform, start.FacebookLogin);
		SceneKit.Button("Guest", start.loginMethodPanel.transform, start.GuestLogin);
		start.loginLoading = SceneKit.Label("LoginLoading", canvas, "Loading").gameObject;
		start.loginLoading.SetActive(false);
		start.updateDialog = UpdateDialog(canvas, start.UpdateVersion);
	}

	/// <summary>
	/// Both builds share this dialog and pass in their own UpdateVersion.
	/// </summary>
	static Transform UpdateDialog(Transform canvas, UnityEngine.Events.UnityAction update)
	{
		Transform dialog = SceneKit.Make("UpdateDialog", canvas, false).transform;
		SceneKit.Label("Text", dialog, "NewVersion");
		SceneKit.Button("Update", dialog, update);
		return dialog;
	}
}
