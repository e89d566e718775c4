// The short example that does Unity's part: starts the game-server stand-in if nothing listens on its
// port, registers the scenes, loads SplashScene, runs frames and reads commands from standard input,
// one a line (see README.md). Options: --sns (the SNS build's start page), --sdk YSDK|OppoSDK|VivoSDK|MeiZu.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	static int Main(string[] args)
	{
		SplashScene.sns = args.Contains("--sns");
		int sdk = Array.IndexOf(args, "--sdk");
		if (sdk >= 0) SplashScene.sdk = (SDKCenter.SDKType)Enum.Parse(typeof(SDKCenter.SDKType), args[sdk + 1]);
		StartServer(Managers.ServerPort);
		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadScene("SplashScene");
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			try
			{
				if (!Command(words, line.Trim())) break;
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + e.Message);
			}
		}
		return 0;
	}

	static void StartServer(int port)
	{
		try
		{
			using (new TcpClient("127.0.0.1", port)) return;
		}
		catch (SocketException)
		{
		}
		new GameServer.Server(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).Start(port);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static bool Command(string[] w, string line)
	{
		switch (w[0])
		{
			case "quit": return false;
			case "wait": Wait(F(w[1])); break;
			case "click":
				Button button = Find(w[1]).GetComponent<Button>();
				if (button == null) Find(w[1]).GetComponent<UnityEngine.EventSystems.EventTrigger>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
				else if (button.interactable) button.onClick.Invoke();
				else Console.WriteLine("! " + w[1] + " is not interactable");
				Engine.Frame();
				break;
			case "toggle": Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on"; Engine.Frame(); break;
			case "type":
				int at = line.IndexOf(w[1], line.IndexOf(' ')) + w[1].Length;
				Find(w[1]).GetComponent<InputField>().text = line.Substring(at).Trim();
				Engine.Frame();
				break;
			case "tap": Drag(F(w[1]), F(w[2]), F(w[1]), F(w[2])); break;
			case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Engine.Frame(); break;
			case "show": Console.Write(Show()); break;
			default: Console.WriteLine("! unknown command " + w[0]); break;
		}
		return true;
	}

	// Runs frames at the pace of real time, so that the network's replies come in while the game runs.
	static void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += Engine.FrameTime)
		{
			Engine.Frame();
			System.Threading.Thread.Sleep((int)(Engine.FrameTime * 1000));
		}
	}

	static void Drag(float x1, float y1, float x2, float y2)
	{
		Input.Pointer(new Vector2(x1, y1), TouchPhase.Began);
		Engine.Frame();
		if (x1 != x2 || y1 != y2)
		{
			Input.Pointer(new Vector2(x2, y2), TouchPhase.Moved);
			Engine.Frame();
		}
		Input.Pointer(new Vector2(x2, y2), TouchPhase.Ended);
		Engine.Frame();
	}

	static GameObject[] Roots()
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).ToArray();
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	// A '/'-separated path from a root, or a name that only one active object has.
	// PATH#N: the N-th of the objects of one path (rows made from one template), in the order show lists them.
	static GameObject Find(string path)
	{
		int hash = path.LastIndexOf('#'), n = 0;
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n)) path = path.Substring(0, hash);
		var all = UnityEngine.Object.FindObjectsOfType<Transform>();
		var hits = all.Where(t => PathOf(t) == path || PathOf(t).EndsWith("/" + path)).ToArray();
		if (hits.Length == 0) hits = all.Where(t => t.name == path).ToArray();
		if (hits.Length < Math.Max(n, 1)) throw new ArgumentException("no active object " + path + (n > 0 ? "#" + n : ""));
		if (hits.Length > 1 && n == 0) throw new ArgumentException(path + " names " + hits.Length + " objects: " + string.Join(", ", hits.Select(t => PathOf(t))));
		return hits[Math.Max(n, 1) - 1].gameObject;
	}

	static string Show()
	{
		var sb = new StringBuilder();
		foreach (GameObject root in Roots()) Show(root.transform, 0, sb);
		ShowBoard(sb);
		return sb.ToString();
	}

	// While a level is on, the board: a row a line from the top, with its y and the columns' x (the
	// world coordinates that tap and drag take); a cube is its colour's initial (another piece of a colour
	// adds its name's, e.g. RC a red CrossBomb), '.' an empty cell, '_' no cell.
	static void ShowBoard(StringBuilder sb)
	{
		if (GameCamera.main == null || !GameCamera.main.playing) return;
		Field field = FieldAssistant.main.field;
		float w = FieldAssistant.main.slotWidth, h = FieldAssistant.main.slotHeight;
		Func<int, int, Vector3> at = (x, y) => FieldAssistant.main.slotFolder.position + new Vector3(w * (x - (field.width - 1) / 2f), h * (y - (field.height - 1) / 2f), 0);
		sb.Append("Board").Append(string.Concat(Enumerable.Range(0, field.width).Select(x => at(x, 0).x.ToString(" 0.#;-0.#", CultureInfo.InvariantCulture).PadLeft(5)))).Append('\n');
		for (int y = field.height - 1; y >= 0; y--)
		{
			sb.Append(at(0, y).y.ToString("0.#", CultureInfo.InvariantCulture).PadLeft(5));
			for (int x = 0; x < field.width; x++)
			{
				PopFish.Slot slot = PopFish.Slot.GetSlot(x, y);
				Chip chip = slot ? slot.GetChip() : null;
				sb.Append((!slot ? "_" : !chip ? "." : chip.GetColor() >= 0 ? Chip.chipTypes[chip.GetColor()].Substring(0, 1) + (chip.GetComponent<DestroyCube>() ? "" : chip.name.Substring(0, 1)) : chip.name.Substring(0, 1)).PadLeft(5));
			}
			sb.Append('\n');
		}
		// The pieces other than cubes and bombs (chips, blocks, appendixes), each by its element's name at its
		// cell's x and y, from the top row.
		Func<float, string> f = v => v.ToString("0.#", CultureInfo.InvariantCulture);
		var pieces = PopFish.Slot.all.Values.OrderBy(s => -s.y).ThenBy(s => s.x).SelectMany(s => new[] { s.GetChip() ? s.GetChip().id : 0, s.GetBlock() ? s.GetBlock().id : 0, s.GetAppendix() ? s.GetAppendix().id : 0 }
			.Select(PopSessionAssistant.GetElementData).Where(e => e != null && e.name != "Cube" && e.category != ElementCategory.PowerUps).Select(e => e.name + " " + f(at(s.x, s.y).x) + " " + f(at(s.x, s.y).y))).ToList();
		if (pieces.Count > 0) sb.Append("Pieces: ").Append(string.Join(", ", pieces)).Append('\n');
	}

	// A line an active object that shows something (a text, a button with its label, a toggle, a slider,
	// an input, a click trigger) or holds such objects; a button's own label (and its icon's sprite) is shown on the button's line.
	static bool Show(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy) return false;
		if (t.parent != null && t.parent.GetComponent<Button>() != null && t.GetComponent<Text>() != null) return false;
		var parts = new System.Collections.Generic.List<string>();
		foreach (Component c in t.GetComponents<Component>())
		{
			switch (c)
			{
				case Text text when text.text.Length > 0: parts.Add("\"" + text.text.Replace("\n", " ") + "\""); break;
				case Button b:
					Text label = b.GetComponentInChildren<Text>();
					Image icon = b.GetComponent<Image>();
					parts.Add("[button" + (label != null && label.transform != t ? " \"" + label.text + "\"" : "") + (icon != null && icon.sprite != null ? " " + icon.sprite.name : "") + (b.interactable ? "]" : " off]"));
					break;
				case Toggle tg: parts.Add(tg.isOn ? "[x]" : "[ ]"); break;
				case Slider sl: parts.Add("slider " + sl.value.ToString("0.00", CultureInfo.InvariantCulture)); break;
				case InputField f: parts.Add("input <" + f.text + ">"); break;
				case UnityEngine.EventSystems.EventTrigger e when e.triggers.Count > 0: parts.Add("[click]"); break;
			}
		}
		int at = sb.Length;
		bool shown = parts.Count > 0;
		foreach (Transform child in t) shown |= Show(child, depth + 1, sb);
		if (shown || depth == 0)
			sb.Insert(at, new string(' ', depth * 2) + t.name + (parts.Count > 0 ? "  " + string.Join(" ", parts) : "") + "\n");
		return shown;
	}
}
