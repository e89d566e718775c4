using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh player with its own data folder, the game's scenes registered, and the
// game-server stand-in on a free loopback port.
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir;
	protected readonly GameServer.Server server;
	readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();

	protected GameTest()
	{
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		server = new GameServer.Server(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
		server.Log = line => { lock (log) log.Add(line); };
		server.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server.Port.ToString());
		SplashScene.sns = false;
		SplashScene.sdk = SDKCenter.SDKType.YSDK;
		CPanel.uiAnimation = 0;
		Engine.Reset();
		// A player who has passed level 1 once (the mark its first win writes): a start goes to the map.
		PlayerPrefs.SetInt("FirstPass", 1);
		Scenes.Register();
		// The guides a Game scene registers and the level chosen, as a new run starts without them.
		Guide.all.Clear();
		LevelProfile.main = null;
	}

	public virtual void Dispose()
	{
		server.Stop();
		Engine.Reset();
		if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
	}

	// Runs frames, letting real time pass for the network, until the condition holds.
	protected static void Until(Func<bool> done, float seconds = 15f)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!done())
		{
			Assert.True(DateTime.Now < end, "timed out");
			Engine.Frame();
			Thread.Sleep(2);
		}
	}

	// Whether the server has answered requests of this type so many times.
	protected bool Answered(string requestType, int times = 1)
	{
		lock (log) return log.Count(line => line.StartsWith("GameServer: " + requestType + " ")) >= times;
	}

	// Runs frames for a moment of real time, so that replies on their way are handled.
	protected static void Settle()
	{
		for (int i = 0; i < 30; i++)
		{
			Engine.Frame();
			Thread.Sleep(5);
		}
	}

	// An object by its path from an active root, inactive ones included.
	protected static GameObject Find(string path)
	{
		string root = path.Split('/')[0];
		Transform t = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(x => x.parent == null && x.name == root);
		if (t != null && path != root) t = t.Find(path.Substring(root.Length + 1));
		return t?.gameObject;
	}

	protected static bool Shown(string path)
	{
		GameObject go = Find(path);
		return go != null && go.activeInHierarchy;
	}

	protected static void Click(string path)
	{
		Button button = Find(path).GetComponent<Button>();
		Assert.True(button.interactable, path + " is off");
		button.onClick.Invoke();
		Engine.Frame();
	}
}
