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
	/// <summary>
	/// Each Shell sets up a fresh run in its constructor; Run then takes one command line at a
	/// time, and most commands end by running one or more frames, so every command's effects have
	/// been processed by the time the next one starts.
	/// </summary>
	public class Shell
	{
		public Shell(string dataPath, SystemLanguage language, int seed, string facebookProfile)
		{
			// The engine is reset before the language, the random seed and the resource folders
			// are set, and the scenes are registered last.
			Engine.Reset(dataPath);
			Application.systemLanguage = language;
			// With the same seed, UnityEngine.Random gives the same sequence, so a run replays the
			// same random choices.
			UnityEngine.Random.InitState(seed);
			Resources.folders.Clear();
			// After this, Resources.folders holds exactly one entry: the folder FindResources
			// returns.
			Resources.folders.Add(FindResources());
			// With a null profile, SetProfile is not called, so the Facebook profile stays as it
			// was.
			if (facebookProfile != null) Prime31.Facebook.SetProfile(Prime31.FacebookProfile.Load(facebookProfile));
			Scenes.RegisterAll();
		}

		/// <summary>game/Resources, found above the current folder or the program's.</summary>
		static string FindResources()
		{
			// The current folder and its parents are searched before the program's folder and its
			// parents, and the first match wins. For example, from /x/game/bin it tries
			// /x/game/bin/game/Resources, then /x/game/game/Resources, then /x/game/Resources.
			foreach (string start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "game", "Resources");
					if (Directory.Exists(p)) return p;
				}
			// This fallback is a relative path, so it resolves against the current folder.
			return "Resources";
		}

		public void Start(string scene)
		{
			Engine.LoadScene(scene);
			// One frame runs after the load, so the scene's first frame has happened before the
			// next command.
			Engine.Frame();
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			GameObject go = Engine.FindAny(path[0]);
			// The first segment may be anywhere; each later segment is searched under the previous
			// match by Scenes.Child, which also checks that match itself. The loop stops at the
			// first segment not found.
			for (int i = 1; i < path.Length && go != null; i++) go = Scenes.Child(go, path[i]);
			if (go == null) Console.WriteLine("no object " + name);
			return go;
		}

		public void Run(string line)
		{
			// The line splits into at most three pieces: command, argument and the rest of the
			// line, which keeps its inner spaces for send and type.
			string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # do nothing.
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			string arg = w.Length > 1 ? w[1] : null;
			GameObject go;
			switch (w[0])
			{
				// Seconds become a whole number of frames, rounded to the nearest. For example,
				// wait 1 with a FrameStep of 0.02 runs 50 frames.
				case "wait": Engine.Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameStep)); break;
				case "frames": Engine.Frames(int.Parse(arg)); break;
				case "tap":
					if ((go = Find(arg)) == null) return;
					// Press and release fall on separate frames, so the object sees a touch-down
					// and a touch-up in different updates.
					Input.Press(go); Engine.Frame(); Input.Release(); Engine.Frame();
					break;
				case "press":
					if ((go = Find(arg)) == null) return;
					// The input stays held until a later release command.
					Input.Press(go); Engine.Frame();
					break;
				case "release": Input.Release(); Engine.Frame(); break;
				case "click":
					if ((go = Find(arg)) == null) return;
					Click(go); Engine.Frame();
					break;
				case "send":
					if ((go = Find(arg)) == null || w.Length < 3) return;
					// The message name and an optional argument split at the first space; the
					// argument is passed as a string, or null when absent.
					string[] m = w[2].Split(new[] { ' ' }, 2);
					go.SendMessage(m[0], m.Length > 1 ? m[1] : null);
					Engine.Frame();
					break;
				case "type":
					if ((go = Find(arg)) == null) return;
					// With no text after the object's name, the text is cleared.
					SetText(go, w.Length > 2 ? w[2] : "");
					Engine.Frame();
					break;
				// Everything after the seven characters of "button " is the label, so labels may
				// contain spaces.
				case "button": GUILayout.Click(line.Trim().Substring(7)); Engine.Frame(); break;
				case "key": Input.BackKey(); Engine.Frames(2); break;
				case "pause": Engine.Broadcast("OnApplicationPause", true); Engine.Frame(); break;
				case "resume": Engine.Broadcast("OnApplicationPause", false); Engine.Frame(); break;
				case "show": Console.Write(Show()); break;
				case "where":
					if ((go = Find(arg)) == null) return;
					Console.WriteLine(arg + " at " + go.transform.position + " scale " + go.transform.localScale);
					break;
				case "prefs": Console.Write(Prefs()); break;
				// An unknown command only prints a message; no frame runs.
				default: Console.WriteLine("unknown command " + w[0]); break;
			}
		}

		/// <summary>NGUI's click: OnClick, by which a checkbox is checked.</summary>
		public static void Click(GameObject go)
		{
			// DontRequireReceiver lets an object without an OnClick method ignore the click
			// instead of reporting an error.
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Typing into an input or a label.</summary>
		public static void SetText(GameObject go, string text)
		{
			UIInput input = go.GetComponent<UIInput>();
			// UIInput takes precedence over UILabel; an object with neither is left unchanged.
			if (input != null) input.text = text;
			else if (go.GetComponent<UILabel>() != null) go.GetComponent<UILabel>().text = text;
		}

		/// <summary>Every active object with what it shows; a number's digit objects are read as
		/// the number they show.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder("scene " + Engine.sceneName + "\n");
			foreach (GameObject go in Engine.Objects())
			{
				// A digit object is skipped because its parent's number or timer line already
				// reports it.
				if (!go.activeInHierarchy || IsDigit(go)) continue;
				List<string> parts = new List<string>();
				Describe(go, parts);
				// An object with nothing to describe gets no line.
				if (parts.Count > 0) sb.Append("  ").Append(go.name).Append(": ").Append(string.Join(", ", parts)).Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Fields are read in this order, so the printed string runs from the first field listed to
		/// the last; a field the component lacks is skipped.
		/// </summary>
		static readonly string[] NumberOrder = { "m_goExtra", "m_goEighth", "m_goSeventh", "m_goComa_2", "m_goSixth", "m_goFifth", "m_goFourth", "m_goComa_1", "m_goThird", "m_goSecond", "m_goFirst" };
		static readonly string[] TimerOrder = { "m_goFourth", "m_goThird", "m_goColon", "m_goSecond", "m_goFirst" };

		static bool IsDigit(GameObject go)
		{
			Transform p = go.transform.parent;
			// Only the direct parent is checked, so an object nested deeper under a number still
			// gets its own line.
			return p != null && (p.GetComponent<BelnoniaTextureNum>() != null || p.GetComponent<BelnoniaNumberTimer>() != null);
		}

		static void Describe(GameObject go, List<string> parts)
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text)) parts.Add("label \"" + label.text + "\"");
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) parts.Add("sprite " + sprite.spriteName);
			UITexture tex = go.GetComponent<UITexture>();
			if (tex != null && tex.mainTexture != null) parts.Add("texture " + tex.mainTexture.name);
			// For numbers and timers, the digits replace the renderer's texture in the
			// description; any other object reports its renderer's texture.
			Component num = (Component)go.GetComponent<BelnoniaTextureNum>() ?? go.GetComponent<BelnoniaNumberTimer>();
			if (num != null) parts.Add((num is BelnoniaTextureNum ? "number " : "timer ") + Digits(num, num is BelnoniaTextureNum ? NumberOrder : TimerOrder));
			else
			{
				Renderer r = go.GetComponent<Renderer>();
				if (r != null && r.material.mainTexture != null) parts.Add("texture " + r.material.mainTexture.name);
			}
			BelnoniaSprite sprite2D = go.GetComponent<BelnoniaSprite>();
			if (sprite2D != null && sprite2D.textureDetails != null) parts.Add("frame " + Frame(sprite2D));
			Animation anim = go.GetComponent<Animation>();
			if (anim != null && anim.lastPlayed != null) parts.Add("animation " + anim.lastPlayed);
		}

		/// <summary>The digits the number's objects show, from their textures (textureZero to textureNine).</summary>
		static string Digits(Component num, string[] order)
		{
			string[] names = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };
			StringBuilder sb = new StringBuilder();
			foreach (string field in order)
			{
				System.Reflection.FieldInfo f = num.GetType().GetField(field);
				GameObject digit = f == null ? null : f.GetValue(num) as GameObject;
				Texture t = digit == null ? null : digit.renderer.material.mainTexture;
				if (t == null || t.name == null) continue;
				// The texture name minus "texture" is looked up in names. For example,
				// "textureSeven" becomes "Seven", index 7. Separators are matched by the end of
				// the name instead.
				int i = Array.IndexOf(names, t.name.Replace("texture", ""));
				if (i >= 0) sb.Append(i);
				else if (t.name.EndsWith("Colon")) sb.Append(':');
				else if (t.name.EndsWith("Coma")) sb.Append(',');
				else if (t.name.EndsWith("Extra")) sb.Append('+');
			}
			// When no digit object shows a texture, "(hidden)" is printed rather than an empty
			// string.
			return sb.Length == 0 ? "(hidden)" : sb.ToString();
		}

		/// <summary>The atlas frame a BelnoniaSprite shows: the one whose top-left corner it last set.</summary>
		static string Frame(BelnoniaSprite s)
		{
			// The private corner is read by reflection. Exact float equality matches only a frame
			// whose x and y the sprite copied unchanged, and the first such entry wins.
			Vector2 corner = (Vector2)typeof(BelnoniaSprite).GetField("spriteTopLeft", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(s);
			foreach (KeyValuePair<string, UITextureInfo> f in s.textureDetails)
				if (f.Value.frame.x == corner.x && f.Value.frame.y == corner.y) return f.Key;
			return "(none)";
		}

		public static string Prefs()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in PlayerPrefs.All())
				sb.Append(p.Key).Append(" = ").Append(p.Value is float ? ((float)p.Value).ToString(CultureInfo.InvariantCulture) : p.Value).Append('\n');
			return sb.ToString();
		}
	}
}
