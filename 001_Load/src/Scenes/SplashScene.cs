// Builds what the scene SplashScene held: the Canvas with the loading page and its tips.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class SplashScene
{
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
	}
}
