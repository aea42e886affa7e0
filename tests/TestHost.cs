// Starts the host's shell on a fresh data folder (and, when asked, a seeded score server) for one
// test, with the game's static fields back at their first values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;

static class TestHost
{
	static Dictionary<FieldInfo, object> statics;
	static ScoreServer.ScoreServerHost server;

	public static ScoreServer.ScoreServerHost Server { get { return server; } }
	/// <summary>The exceptions the engine caught and logged since the start.</summary>
	public static readonly List<string> Exceptions = new List<string>();

	/// <summary>prefs: lines of KEY, type (i, f, s) and value, tab-separated, as the prefs file holds them.
	/// data: the folder of an earlier start, for the next start of a returning player.</summary>
	public static Shell Start(string scene, string prefs = null, string serverCsv = null, SystemLanguage language = SystemLanguage.English, Action setup = null, string data = null)
	{
		RestoreStatics();
		data = data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		if (prefs != null) File.WriteAllText(Path.Combine(data, "playerprefs.txt"), prefs.Replace(" ", "\t") + "\n");
		if (server != null) server.Dispose();
		server = new ScoreServer.ScoreServerHost(Path.Combine(data, "scoreserver.csv"));
		if (serverCsv != null)
		{
			string csv = Path.Combine(data, "server.csv");
			File.WriteAllText(csv, serverCsv);
			server.LoadCsv(csv);
		}
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
		Exceptions.Clear();
		Engine.Output = s => { if (s.StartsWith("error: ") && s.Contains("Exception")) Exceptions.Add(s); };
		Shell shell = new Shell(data, language, 1, null);
		if (setup != null) setup();
		shell.Start(scene);
		return shell;
	}

	public static GameObject Find(string name) { return Shell.Find(name); }

	public static T Get<T>(string name) where T : Component { return Shell.Find(name).GetComponent<T>(); }

	public static string Label(string name) { return Get<UILabel>(name).text; }

	public static string Played(string name) { return Get<Animation>(name).lastPlayed; }

	public static string Texture(string name) { return Find(name).renderer.material.mainTexture.name; }

	public static long Now() { return BelnoniaGetUseTimeItem.GetCurrentTime(); }

	/// <summary>The game's statics as the first test found them; collections emptied.</summary>
	static void RestoreStatics()
	{
		Assembly game = typeof(result).Assembly;
		if (statics == null)
		{
			statics = new Dictionary<FieldInfo, object>();
			foreach (Type t in game.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters) statics[f] = f.GetValue(null);
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> p in statics)
		{
			p.Key.SetValue(null, p.Value);
			if (p.Value is IDictionary) ((IDictionary)p.Value).Clear();
			else if (p.Value is IList && !(p.Value is Array)) ((IList)p.Value).Clear();
		}
	}
}
