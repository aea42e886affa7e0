// Stand-in for the Unity player loop: not part of Unity's API but what the host drives. It keeps
// the live objects, builds scenes through the host's builders, runs Awake/OnEnable/Start/Update/
// OnGUI, coroutines and animations once a frame (1/60 s), and destroys objects and loads scenes at
// the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 1f / 60f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Action> endOfFrame = new List<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Component> building;
		static string pendingScene;

		public static int frameCount { get; private set; }
		public static string sceneName { get; private set; }
		public static bool quitRequested { get; private set; }
		/// <summary>Where the engine's own lines go (scene loads, Debug.Log, Android calls, HTTP).</summary>
		public static Action<string> Output = Console.WriteLine;

		/// <summary>Forgets every object, scene, setting and stored preference: a fresh start.</summary>
		public static void Reset(string dataPath)
		{
			objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); endOfFrame.Clear(); scenes.Clear(); sceneOrder.Clear();
			building = null; pendingScene = null; sceneName = null; frameCount = 0; quitRequested = false;
			Time.Reset();
			Input.Reset();
			Camera.main = null;
			Application.persistentDataPath = dataPath;
			Application.systemLanguage = SystemLanguage.English;
			AndroidJavaObject.Reset();
			Prime31.Facebook.Reset();
			PlayerPrefs.Load();
		}

		public static void AddScene(string name, Action builder)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = builder;
		}

		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		public static void RequestScene(string name) { pendingScene = name; }

		/// <summary>Builds a scene now: its objects wake once the builder has set their fields.</summary>
		public static void LoadScene(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject go in objects.ToArray())
				if (!go.transform.Root().gameObject.m_keep) Kill(go);
			objects.RemoveAll(o => o.destroyed);
			sceneName = name;
			Output("scene: " + name);
			building = new List<Component>();
			builder();
			List<Component> woken = building;
			building = null;
			foreach (Component c in woken) Added(c);
		}

		/// <summary>The app quits as Unity's does: OnApplicationQuit to every script, then the prefs saved.</summary>
		public static void Quit()
		{
			if (quitRequested) return;
			quitRequested = true;
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>One frame: time moves on, then Start, Update, OnGUI, coroutines, animations,
		/// and at the end destroys and a scene load.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.Advance(FrameStep);
			// One list a frame: a behaviour added during it is started, like Unity's, on the next.
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				if (!b.started) { b.started = true; Invoke(b, "Start"); }
			}
			foreach (MonoBehaviour b in behaviours)
				if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) Invoke(b, "Update");
			GUILayout.BeginFrame();
			foreach (MonoBehaviour b in behaviours)
				if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) Invoke(b, "OnGUI");
			foreach (Coroutine c in coroutines.ToArray()) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (GameObject go in objects.ToArray())
			{
				Animation a = go.destroyed || !go.activeInHierarchy ? null : go.GetComponent<Animation>();
				if (a != null) a.Tick(FrameStep);
			}
			Input.EndFrame();
			GUILayout.EndFrame();
			EndFrame();
		}

		public static void Frames(int n) { for (int i = 0; i < n && !quitRequested; i++) Frame(); }

		/// <summary>Work Unity does at the end of the frame (a screenshot).</summary>
		internal static void AtEndOfFrame(Action work) { endOfFrame.Add(work); }

		static void EndFrame()
		{
			foreach (Action work in endOfFrame.ToArray()) work();
			endOfFrame.Clear();
			foreach (KeyValuePair<Object, float> p in pendingDestroy.ToArray())
			{
				if (p.Value > Time.time) continue;
				pendingDestroy.Remove(p);
				if (p.Key is GameObject) Kill((GameObject)p.Key);
				else p.Key.destroyed = true;
			}
			objects.RemoveAll(o => o.destroyed);
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
				// As in Unity, after a LoadLevel only, not for the scene the app starts in.
				Broadcast("OnLevelWasLoaded", sceneOrder.IndexOf(name));
			}
		}

		static void Kill(GameObject go)
		{
			foreach (GameObject g in go.transform.Tree())
			{
				if (g.activeInHierarchy) Disabled(g);
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Takes an object and its children out of the scene, as a prefab that only
		/// Instantiate copies into it.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (GameObject g in go.transform.Tree())
			{
				objects.Remove(g);
				if (building != null) building.RemoveAll(c => c.gameObject == g);
			}
			return go;
		}

		/// <summary>A new component wakes at once, or when the scene being built is complete.</summary>
		internal static void Added(Component c)
		{
			if (building != null) { building.Add(c); return; }
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken || !c.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Invoke(b, "Awake");
			if (b.enabled && !b.destroyed) Invoke(b, "OnEnable");
		}

		internal static void Enabled(GameObject go)
		{
			foreach (GameObject g in go.transform.Tree())
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || !g.activeInHierarchy) continue;
					if (!b.awoken) Added(b);
					else if (b.enabled) Invoke(b, "OnEnable");
				}
		}

		internal static void Disabled(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken && b.enabled && !b.destroyed) Invoke(b, "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object obj, float when)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, when));
		}

		internal static GameObject Find(string name)
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>Every live object with that name, active or not: the host's way to point at one.</summary>
		public static GameObject FindAny(string name)
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && go.name == name) return go;
			return null;
		}

		public static IEnumerable<GameObject> Objects()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) yield return go;
		}

		/// <summary>Sends a message to every live object, as the engine does for OnApplicationPause.</summary>
		public static void Broadcast(string method, object arg)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy) go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The most derived method of that name, public or not.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			methods[key] = m;
			return m;
		}

		internal static object Invoke(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			return m == null ? null : Call(c, m, null);
		}

		/// <summary>Calls a method with or without its argument; a routine it returns is started.</summary>
		internal static object Call(Component c, MethodInfo m, object arg)
		{
			object result;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && arg is string && ps[0].ParameterType != typeof(string) && ps[0].ParameterType != typeof(object))
					arg = Convert.ChangeType(arg, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
				result = m.Invoke(c, ps.Length == 0 ? null : new object[] { arg });
			}
			catch (FormatException e)
			{
				Debug.LogError(e.Message + " for " + c.GetType().Name + "." + m.Name);
				return null;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + c.GetType().Name + "." + m.Name + Where(e.InnerException));
				return null;
			}
			if (result is IEnumerator && m.ReturnType == typeof(IEnumerator) && (m.Name == "Start" || m.Name == "Awake"))
				StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			return result;
		}

		/// <summary>The game's line that threw, as a reader of the log needs it.</summary>
		static string Where(Exception e)
		{
			System.Diagnostics.StackFrame f = new System.Diagnostics.StackTrace(e, true).GetFrame(0);
			return f == null || f.GetFileName() == null ? "" : " (" + System.IO.Path.GetFileName(f.GetFileName()) + ":" + f.GetFileLineNumber() + ")";
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, lastFrame = -1 };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
		}

		static void Step(Coroutine c)
		{
			if (c.done || c.lastFrame == frameCount) return;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			WWW www = c.routine.Current as WWW;
			if (www != null && !www.isDone) return;
			c.lastFrame = frameCount;
			try
			{
				if (!c.routine.MoveNext()) c.done = true;
			}
			catch (Exception e)
			{
				c.done = true;
				Debug.LogError(e.GetType().Name + ": " + e.Message + " in a coroutine of " + c.owner.GetType().Name + Where(e));
			}
		}
	}
}
