// Builds the sound and look objects that the scene Game held: the AudioAssistant with the map's music and sound
// buttons (their mute icons), the button sounds, the back key on the pages' Close buttons, the number font read
// from its .fnt, the map's decorations (a Spine fountain, the girl with her butterfly, a scrolling waterfall,
// a drifting cloud), UIMain's gold bar, the raw socket's sender; on the board's side the guides of the guided
// levels (Data/Guides.json) with their overlay on the guide camera (which the UI camera adjusts), the
// Field page's backgrounds and the crush effect the board hands out.
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class LookPages
{
	[System.Serializable]
	class GuideFile
	{
		public List<GuideProfile> guides = new List<GuideProfile>();
	}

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

		SceneKit.Make<Renderer>("Waterfall", house).gameObject.AddComponent<Jingyu_Model_Xulie>();
		Animation cloud = SceneKit.Make<Animation>("Cloud", house);
		cloud.clip = Clip("CloudMove", 8f, WrapMode.Loop);
		AnimationSpeed drift = cloud.gameObject.AddComponent<AnimationSpeed>();
		drift.speed = 0.5f;
		drift.offset = 0.25f;

		Guides(ui);
		Transform field = ui.Find("Field");
		SceneKit.Make<FieldBackground>("FieldBackground", field).GetComponent<Image>().sprite = SceneKit.Blank("field_bg");
		FieldTopBackGround top = SceneKit.Make<FieldTopBackGround>("FieldTop", field);
		top.skyImg = SceneKit.Make<Image>("Sky", top.transform);
		top.grassImg = SceneKit.Make<Image>("Grass", top.transform);
		GameObject crush = SceneKit.Template("CrushEffect");
		ParticleSystem.MainModule particles = crush.AddComponent<ParticleSystem>().main;
		particles.duration = 0.5f;
		particles.startLifetimeMultiplier = 0.5f;
		crush.AddComponent<Renderer>();
		ParticleEffect effect = crush.AddComponent<ParticleEffect>();
		effect.sortingLayer = "Effect";
		effect.sortingOrder = 10;

		UIMain main = ui.Find("UIMain").GetComponent<UIMain>();
		main.goldAnim = SceneKit.Make<Animation>("GoldBar", main.transform, false);
		AnimationClip fly = Clip("GoldFly", 1f, WrapMode.Once);
		fly.AddEvent(new AnimationEvent { time = 0.5f, functionName = "SoundShot", stringParameter = "GoldBar" });
		main.goldAnim.AddClip(fly, "GoldFly");
		main.goldAnim.gameObject.AddComponent<AudioEvent>();

		SceneKit.Make<SendText>("Remote", ui);
	}

	// The guide overlay on the guide camera: the blocker whose click may end a step, the panel its highlighted
	// object is lifted to, the hint and its picture; and a Guide a guided level, which registers its profile.
	static void Guides(Transform ui)
	{
		GameObject camera = Object.FindObjectOfType<UIGuideCamera>().gameObject;
		camera.AddComponent<Camera>();
		camera.AddComponent<UICameraAdjust>();
		UIGuidePanel panel = SceneKit.Make<UIGuidePanel>("GuidePanel", camera.transform, false);
		panel.highLightBox2d = SceneKit.Make<EventTrigger>("Background", panel.transform).transform;
		panel.highLightPanel = SceneKit.Make("HighLight", panel.transform).transform;
		panel.wordsTrans = SceneKit.Make("Words", panel.transform, false).transform;
		panel.guideWords = SceneKit.Label("Text", panel.wordsTrans);
		panel.localize = panel.guideWords.gameObject.AddComponent<Localize>();
		SceneKit.Make<GuideImage>("Picture", panel.transform).sprites = new List<Sprite> { SceneKit.Blank("guide_swap"), SceneKit.Blank("guide_moves") };
		foreach (GuideProfile profile in JsonUtility.FromJson<GuideFile>(SceneKit.Data("Guides.json")).guides)
		{
			Guide guide = SceneKit.Make<Guide>("Guide" + profile.level, ui, false);
			guide.profile = profile;
			guide.gameObject.SetActive(true);
		}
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
