// The host's commands: each acts on the scene, runs the frames it needs and prints what the
// screen shows when asked. Tests drive scenes through the same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host
{
	public class Shell
	{
		public Shell(string dataPath, SystemLanguage language, int seed, string facebookProfile)
		{
			Engine.Reset(dataPath);
			Application.systemLanguage = language;
			UnityEngine.Random.InitState(seed);
			Resources.folders.Clear();
			Resources.folders.Add(FindResources());
			Scenes.RegisterAll();
		}

		/// <summary>002_part/Resources, found above the current folder or the program's.</summary>
		static string FindResources()
		{
			foreach (string start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "002_part", "Resources");
					if (Directory.Exists(p)) return p;
				}
			return "Resources";
		}

		public void Start(string scene)
		{
			Engine.LoadScene(scene);
			Engine.Frame();
		}

		public static GameObject Find(string name)
		{
			GameObject go = Engine.FindAny(name);
			if (go == null) Console.WriteLine("no object " + name);
			return go;
		}

		public void Run(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			string arg = w.Length > 1 ? w[1] : null;
			GameObject go;
			switch (w[0])
			{
				case "wait": Engine.Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameStep)); break;
				case "frames": Engine.Frames(int.Parse(arg)); break;
				case "tap":
					if ((go = Find(arg)) == null) return;
					Input.Press(go); Engine.Frame(); Input.Release(); Engine.Frame();
					break;
				case "press":
					if ((go = Find(arg)) == null) return;
					Input.Press(go); Engine.Frame();
					break;
				case "release": Input.Release(); Engine.Frame(); break;
				case "click":
					if ((go = Find(arg)) == null) return;
					Click(go); Engine.Frame();
					break;
				case "send":
					if ((go = Find(arg)) == null || w.Length < 3) return;
					string[] m = w[2].Split(new[] { ' ' }, 2);
					go.SendMessage(m[0], m.Length > 1 ? m[1] : null);
					Engine.Frame();
					break;
				case "type":
					if ((go = Find(arg)) == null) return;
					SetText(go, w.Length > 2 ? w[2] : "");
					Engine.Frame();
					break;
				case "button": GUILayout.Click(line.Trim().Substring(7)); Engine.Frame(); break;
				case "key": Input.BackKey(); Engine.Frames(2); break;
				case "pause": Engine.Broadcast("OnApplicationPause", true); Engine.Frame(); break;
				case "resume": Engine.Broadcast("OnApplicationPause", false); Engine.Frame(); break;
				case "show": Console.Write(Show()); break;
				case "prefs": Console.Write(Prefs()); break;
				default: Console.WriteLine("unknown command " + w[0]); break;
			}
		}

		/// <summary>NGUI's click: a checkbox is checked, anything else gets OnClick.</summary>
		public static void Click(GameObject go)
		{
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}

		public static void SetText(GameObject go, string text)
		{
		}

		public static string Show()
		{
			StringBuilder sb = new StringBuilder("scene " + Engine.sceneName + "\n");
			foreach (GameObject go in Engine.Objects())
			{
				if (!go.activeInHierarchy) continue;
				List<string> parts = new List<string>();
				Describe(go, parts);
				if (parts.Count > 0) sb.Append("  ").Append(go.name).Append(": ").Append(string.Join(", ", parts)).Append('\n');
			}
			return sb.ToString();
		}

		static void Describe(GameObject go, List<string> parts)
		{
			Animation anim = go.GetComponent<Animation>();
			if (anim != null && anim.lastPlayed != null) parts.Add("animation " + anim.lastPlayed);
			Renderer r = go.GetComponent<Renderer>();
			if (r != null && r.material.mainTexture != null) parts.Add("texture " + r.material.mainTexture.name);
		}

		public static string Prefs()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in PlayerPrefs.All()) sb.Append(p.Key).Append(" = ").Append(p.Value).Append('\n');
			return sb.ToString();
		}
	}
}
