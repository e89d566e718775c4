/*
 * Tests sound and music muting, the visual helpers of the Game scene, the back key and the raw
 * socket's connect message. Sound shots are read by capturing console output while one action runs
 * and keeping its "Sound: " lines, so each assertion names exactly the shots that one click plays.
 * Button icons are read from their sprite names.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J33, J35–J37: sound and its mute buttons, the look helpers in the Game scene, the back key, the raw socket.
public class LookTests : MapTest
{
	// The sound shots played while running.
	static string[] Shots(Action run)
	{
		// Restored in finally, so a failing action still leaves later output going to the real
		// console.
		TextWriter was = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { run(); }
		finally { Console.SetOut(was); }
		// The prefix "Sound: " is seven characters, and Trim drops a trailing \r, so "Sound:
		// Fountain\r" yields "Fountain".
		return output.ToString().Split('\n').Where(l => l.StartsWith("Sound: ")).Select(l => l.Substring(7).Trim()).ToArray();
	}

	static string Icon(string button) { return Find("UI/Map/" + button).GetComponent<Image>().sprite.name; }

	[Fact]
	public void J33_TheSoundButtonSwitchesItsIconAndSilencesTheShots()
	{
		Game();
		Assert.Equal("sound_on", Icon("Sound"));
		Assert.Equal(new[] { "Fountain" }, Shots(() => Click("UI/Map/LevelMap/CommonHouse/Fountain")));
		// Muting plays no shot of its own and the fountain then stays silent; unmuting plays the
		// button's UIButton shot.
		Assert.Empty(Shots(() => Click("UI/Map/Sound")));
		Assert.Equal("sound_off", Icon("Sound"));
		Assert.Empty(Shots(() => Click("UI/Map/LevelMap/CommonHouse/Fountain")));
		Assert.Equal(new[] { "UIButton" }, Shots(() => Click("UI/Map/Sound")));
		Assert.Equal("sound_on", Icon("Sound"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MusicMuteLeavesTheShotsAndIsKept()
	{
		Game();
		Assert.Equal("music_on", Icon("Music"));
		// The music button still plays its UIButton shot and leaves the sound icon on: muting
		// music does not silence shots.
		Assert.Equal(new[] { "UIButton" }, Shots(() => Click("UI/Map/Music")));
		Assert.Equal("music_off", Icon("Music"));
		Assert.True(AudioAssistant.main.mute);
		// Kept for the next start, which AudioAssistant reads.
		Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
		Assert.Equal("sound_on", Icon("Sound"));
	}

	[Fact]
	public void J35_TheLookHelpersRunInTheGameScene()
	{
		Game();
		CharacterInfo one = Find("UI/NumberFont").GetComponent<MyFont>().m_myFont.characterInfo.Single(c => c.index == '1');
		// The uv values are fractions of 128 across and 64 down, with a negative height that runs
		// downward from the top; vert is a 12 by 28 box at x offset 5.
		Assert.Equal(new Rect(20 / 128f, 1f, 12 / 128f, -28 / 64f), one.uv);
		Assert.Equal(new Rect(5, 0, 12, 28), one.vert);
		Assert.Equal(22f, one.width);

		Transform house = Find("UI/Map/LevelMap/CommonHouse").transform;
		MapSpineElement fountain = house.Find("Fountain").GetComponent<MapSpineElement>();
		fountain.GetComponent<Button>().onClick.Invoke();
		// Either of two animations may start; Settle lets it play out and return to idle.
		Assert.Contains(fountain.spineAnimationState.GetCurrent(0).ToString(), new[] { "splash", "rainbow" });
		Settle();
		Assert.Equal("idle", fountain.spineAnimationState.GetCurrent(0).ToString());

		Animator girl = house.Find("Girl").GetComponent<Animator>();
		Until(() => girl.parameters.Count > 0);
		Assert.Contains(girl.parameters.Keys.Single(), new[] { "Idle1", "Idle2", "Idle3", "Idle4" });
		Assert.Equal(new Vector2(0.25f, 0.25f), house.Find("Waterfall").GetComponent<Renderer>().material.mainTextureScale);
		Assert.NotEqual(Vector2.zero, house.Find("Waterfall").GetComponent<Renderer>().material.GetTextureOffset("_MainTex"));
		Assert.Equal(0.5f, house.Find("Cloud").GetComponent<Animation>()["CloudMove"].speed);

		GameObject crush = ContentAssistant.main.GetItem("CrushEffect", true);
		Assert.Equal(FieldAssistant.main.slotFolder, crush.transform.parent);
		// Unity's == reports a destroyed object as null, so this waits for the effect to remove
		// itself.
		Until(() => crush == null);

		Camera camera = Find("GameField/UIGuideCamera").GetComponent<Camera>();
		Assert.Equal(6f, camera.orthographicSize, 3);
		// The landscape size takes effect at the next frame; the finally puts portrait back for
		// later tests.
		Screen.width = 1920;
		Screen.height = 1080;
		try
		{
			Engine.Frame();
			Assert.Equal(3.33f, camera.orthographicSize, 3);
		}
		finally
		{
			Screen.width = 1080;
			Screen.height = 1920;
		}

		Animation gold = UIMain.main.goldAnim;
		Assert.Equal(new[] { "GoldBar" }, Shots(() => { UIMain.main.AcquireGoldBar(); Until(() => !gold.gameObject.activeSelf); }));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J36_TheBackKeyClosesOnlyTheShownPage()
	{
		Game();
		Click("UI/Map/AccountTransferButton");
		Click("UI/Map/FeedbackButton");
		// The first Escape closes only the Feedback page on top and leaves AccountTransfer; the
		// second closes that one and returns to the map.
		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("AccountTransfer", UIAssistant.main.GetCurrentPage());
		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
		Until(() => !Shown("UI/AccountTransfer"));
		Assert.True(Shown("UI/Map"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J37_TheConnectMessageReachesTheServer()
	{
		Game();
		Until(() => Answered("<#CONNECT#>"));
	}
}
