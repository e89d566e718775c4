// Builds the sound and look objects that the scene Game held: the AudioAssistant with the map's music and sound
// buttons (their mute icons), the button sounds, the back key on the pages' Close buttons, the number font read
// from its .fnt, the map's decorations (a Spine fountain, the girl with her butterfly, a scrolling waterfall,
// a drifting cloud), the UI camera, UIMain's gold bar and the raw socket's sender.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class LookPages
{
	public static void Build(Transform ui)
	{
		Transform map = ui.Find("Map");
		AudioAssistant audio = SceneKit.content.gameObject.AddComponent<AudioAssistant>();
		MuteIcon music = SoundButton<MuteIcon>("Music", map, audio.ToggleMute);
		music.on = SceneKit.Blank("music_on");
		music.off = SceneKit.Blank("music_off");
		music.GetComponent<Button>().onClick.AddPersistentListener(music.UpdateIcon);
		EffectMuteIcon sound = SoundButton<EffectMuteIcon>("Sound", map, audio.ToggleEffectMute);
		sound.on = SceneKit.Blank("sound_on");
		sound.off = SceneKit.Blank("sound_off");
		sound.GetComponent<Button>().onClick.AddPersistentListener(sound.UpdateIcon);

		// Back closes a page through its Close button.
		foreach (Button close in ui.GetComponentsInChildren<Button>(true))
			if (close.name == "Close" && close.transform.parent.GetComponent<CPanel>() != null)
			{
				close.gameObject.AddComponent<AndroidBackButton>();
				close.gameObject.AddComponent<ButtonSound>();
			}

		MyFont font = SceneKit.Make<MyFont>("NumberFont", ui);
		font.m_myFont = new Font("Numbers");
		font.m_data = new TextAsset(SceneKit.Data("Numbers.fnt"));
		font.m_data.name = "Numbers";

		Transform house = map.Find("LevelMap/CommonHouse");
		MapSpineElement fountain = SceneKit.Make<Spine.Unity.SkeletonAnimation>("Fountain", house).gameObject.AddComponent<MapSpineElement>();
		fountain.defaultAnimation = "idle";
		fountain.interactAnimations = new[] { "splash", "rainbow" };
		Button tap = fountain.gameObject.AddComponent<Button>();
		tap.onClick.AddPersistentListener(fountain.OnClick);
		tap.onClick.AddPersistentListener(fountain.gameObject.AddComponent<AudioPlayer>().Play, "Fountain");

		GameObject girl = SceneKit.Make("Girl", house);
		girl.AddComponent<Animator>().defaultState = "Idle";
		girl.AddComponent<GirlAction>().butterFlyAnim = SceneKit.Make<Animator>("Butterfly", girl.transform);
		// The idle clip ends in its event Idle1, which picks the next idle.
		AnimationClip idle = Clip("GirlIdle", 4f, WrapMode.Loop);
		idle.AddEvent(new AnimationEvent { time = 4f, functionName = "Idle1" });
		girl.AddComponent<Animation>().clip = idle;

		Jingyu_Model_Xulie waterfall = SceneKit.Make<Renderer>("Waterfall", house).gameObject.AddComponent<Jingyu_Model_Xulie>();
		Animation cloud = SceneKit.Make<Animation>("Cloud", house);
		cloud.clip = Clip("CloudMove", 8f, WrapMode.Loop);
		AnimationSpeed drift = cloud.gameObject.AddComponent<AnimationSpeed>();
		drift.speed = 0.5f;
		drift.offset = 0.25f;

		SceneKit.Make<Camera>("UICamera", null).gameObject.AddComponent<UICameraAdjust>();

		UIMain main = ui.Find("UIMain").GetComponent<UIMain>();
		main.goldAnim = SceneKit.Make<Animation>("GoldBar", main.transform, false);
		AnimationClip fly = Clip("GoldFly", 1f, WrapMode.Once);
		fly.AddEvent(new AnimationEvent { time = 0.5f, functionName = "SoundShot", stringParameter = "GoldBar" });
		main.goldAnim.AddClip(fly, "GoldFly");
		main.goldAnim.gameObject.AddComponent<AudioEvent>();

		SceneKit.Make<SendText>("Remote", ui);
	}

	// A map button that switches a sound on or off, with its mute icon and its click sound.
	static T SoundButton<T>(string name, Transform map, UnityAction toggle) where T : Component
	{
		Button button = SceneKit.Button(name, map, toggle);
		button.gameObject.AddComponent<ButtonSound>();
		return button.gameObject.AddComponent<T>();
	}

	static AnimationClip Clip(string name, float length, WrapMode wrapMode)
	{
		AnimationClip clip = new AnimationClip { length = length, wrapMode = wrapMode };
		clip.name = name;
		return clip;
	}
}
