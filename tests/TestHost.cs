// Starts the host's shell on a fresh data folder for one test.
using System;
using System.IO;
using Host;
using UnityEngine;

static class TestHost
{
	public static Shell Start(string scene, SystemLanguage language = SystemLanguage.English, Action<string> prefsFile = null)
	{
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		if (prefsFile != null) prefsFile(Path.Combine(data, "playerprefs.txt"));
		Engine.Output = s => { };
		Shell shell = new Shell(data, language, 1, null);
		shell.Start(scene);
		return shell;
	}
}
