// Stand-in for the game's server, as a console program: dotnet run --project stubs/GameServer -- [--port N] [--seed FILE]
// [--min-build N] [--level-version NAME]. The port defaults to env GAME_SERVER_PORT or 7770, the seed to seed.json beside the program.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			int port = int.TryParse(env, out int envPort) ? envPort : 7770;
			string seedFile = Path.Combine(AppContext.BaseDirectory, "seed.json");
			int? minBuild = null;
			string levelVersion = null;
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
					case "--port":
						if (!int.TryParse(value, out port)) return Usage("--port needs a number");
						i++;
						break;
					case "--seed":
						if (value == null) return Usage("--seed needs a file");
						seedFile = value;
						i++;
						break;
					case "--min-build":
						if (!int.TryParse(value, out int build)) return Usage("--min-build needs a number");
						minBuild = build;
						i++;
						break;
					case "--level-version":
						if (value == null) return Usage("--level-version needs a name");
						levelVersion = value;
						i++;
						break;
					default:
						return Usage("unknown argument " + args[i]);
				}
			}
			string seed;
			try { seed = File.ReadAllText(seedFile); }
			catch (Exception e) { return Usage("cannot read the seed file " + seedFile + ": " + e.Message); }

			var server = new Server(seed);
			if (minBuild.HasValue) server.Settings.minBuild = minBuild.Value;
			if (levelVersion != null) server.Settings.levelVersion = levelVersion;
			server.Start(port);

			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			stop.Wait();
			server.Stop();
			Console.WriteLine("GameServer: stopped");
			return 0;
		}

		static int Usage(string problem)
		{
			Console.Error.WriteLine("GameServer: " + problem);
			Console.Error.WriteLine("usage: GameServer [--port N] [--seed FILE] [--min-build N] [--level-version NAME]");
			return 2;
		}
	}
}
