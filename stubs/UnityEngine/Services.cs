// Stand-in for Unity's Input, Physics, Application, PlayerPrefs and GUILayout: Android-style input
// put on a named object by the host, prefs saved to a plain text file in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Input
	{
		static GameObject s_target;
		static TouchPhase? s_phase;
		static bool s_escDown, s_escUp, s_escHeld;

		internal static void Reset() { s_target = null; s_phase = null; s_escDown = s_escUp = s_escHeld = false; }

		/// <summary>Puts a finger on the object: Began this frame, then Stationary.</summary>
		public static void Press(GameObject target) { s_target = target; s_phase = TouchPhase.Began; }
		/// <summary>Lifts the finger: Ended this frame, then no touch.</summary>
		public static void Release() { if (s_phase != null) s_phase = TouchPhase.Ended; }
		public static void BackKey() { s_escDown = true; s_escHeld = true; }
		public static GameObject pointerTarget { get { return s_target; } }

		internal static void EndFrame()
		{
			if (s_phase == TouchPhase.Began) s_phase = TouchPhase.Stationary;
			else if (s_phase == TouchPhase.Ended) { s_phase = null; s_target = null; }
			if (s_escDown) s_escDown = false;
			else if (s_escHeld) { s_escHeld = false; s_escUp = true; }
			else s_escUp = false;
		}

		public static int touchCount { get { return s_phase == null ? 0 : 1; } }
		public static Touch GetTouch(int index)
		{
			return new Touch { m_phase = s_phase ?? TouchPhase.Canceled, m_position = new Vector2(Screen.width / 2, Screen.height / 2) };
		}
		/// <summary>
		/// Always the screen centre in this stub, wherever the pointer is; Unity reports where the
		/// mouse actually is.
		/// </summary>
		public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2, Screen.height / 2, 0); } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_phase == TouchPhase.Ended; }
		public static bool GetMouseButton(int button) { return button == 0 && s_phase != null; }
		/// <summary>
		/// Only Escape, set by BackKey, can read as down here; every other key reads false, unlike
		/// in Unity.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && s_escDown; }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && s_escUp; }
	}

	public static class Physics
	{
		/// <summary>Hits the live, active object under the pointer.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// The ray is ignored in this stub, and so is maxDistance below. The hit is whatever
			// object the host pressed, while Unity casts the ray against colliders.
			GameObject target = Input.pointerTarget;
			if (target == null || !target.activeInHierarchy) return false;
			hit.m_transform = target.transform;
			return true;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit); }
	}

	public static class Application
	{
		/// <summary>
		/// Fixed to Android in this stub, whereas Unity reports the platform that is actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get; set; }
		public static string persistentDataPath { get; set; }
		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get { return Engine.sceneName; } }

		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.HasScene(name); }
		public static void Quit() { Engine.Output("application: quit"); Engine.Quit(); }

		/// <summary>Writes a PNG of the (unrendered, blank) screen into the data folder at the end of
		/// the frame, as Unity's does.</summary>
		public static void CaptureScreenshot(string fileName)
		{
			string path = Path.Combine(persistentDataPath, fileName);
			Engine.AtEndOfFrame(() =>
			{
				File.WriteAllBytes(path, Texture2D.BlankPng(Screen.width, Screen.height));
				Engine.Output("application: screenshot " + path);
			});
		}
	}

	public static class PlayerPrefs
	{
		const string FileName = "playerprefs.txt";
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static IEnumerable<KeyValuePair<string, object>> All() { return values; }

		/// <summary>One key a line: KEY, a tab, i/f/s, a tab, the value (\n and \\ escaped).</summary>
		public static void Save()
		{
			if (string.IsNullOrEmpty(Application.persistentDataPath)) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in values)
			{
				string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string text = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : p.Value.ToString();
				sb.Append(p.Key).Append('\t').Append(kind).Append('\t').Append(text.Replace("\\", "\\\\").Replace("\n", "\\n")).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), sb.ToString());
		}

		internal static void Load()
		{
			values.Clear();
			string path = string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, FileName);
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] f = line.Split('\t');
				if (f.Length < 3) continue;
				string text = f[2].Replace("\\n", "\n").Replace("\\\\", "\\");
				if (f[1] == "i") values[f[0]] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (f[1] == "f") values[f[0]] = float.Parse(text, CultureInfo.InvariantCulture);
				else values[f[0]] = text;
			}
		}
	}

	public static class GUILayout
	{
		static string s_clicked;
		static readonly List<string> s_shown = new List<string>();

		/// <summary>Clicks the OnGUI button with that caption in the next frame.</summary>
		public static void Click(string caption) { s_clicked = caption; }
		/// <summary>The captions drawn in the last frame.</summary>
		public static List<string> shown { get { return s_shown; } }

		public static bool Button(string text)
		{
			s_shown.Add(text);
			return text == s_clicked;
		}

		internal static void EndFrame()
		{
			if (s_clicked != null && s_shown.Count > 0) s_clicked = null;
		}

		internal static void BeginFrame() { s_shown.Clear(); }
	}
}
