// The example host: starts the score server stand-in, builds the asked scene and runs typed
// commands, one a line, until standard input ends or the game quits; either way the app quits as
// Unity's does.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = "loading", data = Path.Combine(Environment.CurrentDirectory, "data");
			string serverData = null, facebook = null;
			int seed = 1;
			SystemLanguage language = SystemLanguage.English;
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				string next = i + 1 < args.Length ? args[i + 1] : null;
				switch (a)
				{
					case "--language": language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), next, true); i++; break;
					case "--data": data = Path.GetFullPath(next); i++; break;
					case "--seed": seed = int.Parse(next); i++; break;
					case "--server-data": serverData = next; i++; break;
					case "--facebook": facebook = next; i++; break;
					default:
						if (a.StartsWith("--")) { Console.Error.WriteLine("unknown option " + a); return 2; }
						scene = a;
						break;
				}
			}
			using (ScoreServer.ScoreServerHost server = new ScoreServer.ScoreServerHost(Path.Combine(data, "scoreserver.csv")))
			{
				if (serverData != null) server.LoadCsv(serverData);
				server.Start();
				Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
				Shell shell = new Shell(data, language, seed, facebook);
				if (!Engine.HasScene(scene)) { Console.Error.WriteLine("unknown scene " + scene); return 2; }
				shell.Start(scene);
				string line;
				while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
					shell.Run(line);
				Engine.Quit();
			}
			return 0;
		}
	}
}
