// The scenes the game loads, built in code as Unity built them from its scene files: each object
// named after the field that refers to it (less its m_), inspector values set small and plausible.
// Wire fills the fields a scene leaves unset: objects and components found or made by name,
// placeholder textures and materials, and the scene's text table, sound and camera.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static NGUIText sceneText;
		static NGUISound sceneSound;
		static Camera sceneCamera;
		static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

		public static void RegisterAll()
		{
			Scene("loading", Loading);
			Scene("result", Hub);
			Scene("helpScene", Help);
			Scene("secondeLoading", SecondLoading);
			Scene("test", TestScene);
			Scene("nguiLoading", NguiLoading);
			Scene("facebook", FacebookScene);
			Scene("ingame", InGameScene);
		}

		static void Scene(string name, Action build)
		{
			Engine.AddScene(name, () =>
			{
				sceneText = null; sceneSound = null; sceneCamera = null;
				assets.Clear();
				build();
			});
		}

		static GameObject Obj(string name, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>An object that can be shown, animated and textured, as the scene's objects are.</summary>
		static GameObject Auto(string name, GameObject parent = null)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<Animation>();
			go.AddComponent<MeshRenderer>();
			return go;
		}

		static T Add<T>(string name, GameObject parent = null) where T : Component
		{
			return Auto(name, parent).AddComponent<T>();
		}

		static T Get<T>(GameObject go) where T : Component
		{
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}

		/// <summary>An object NGUIShowAndHide shows later, hidden for now.</summary>
		static GameObject Hidden(GameObject go)
		{
			Get<NGUIShowAndHide>(go);
			go.SetActive(false);
			return go;
		}

		static GameObject MainCamera(string name = "Camera")
		{
			GameObject go = Auto(name);
			sceneCamera = go.AddComponent<Camera>();
			Camera.main = sceneCamera;
			return go;
		}

		/// <summary>The scene's text table: index i holds texts[i] in English; other languages fall back to it.</summary>
		static NGUIText Texts(string name, params string[] texts)
		{
			NGUIText t = Add<NGUIText>(name);
			t.textMultiLanguageArray = new[] { new NGUIMultiLanguageText { texts = texts } };
			if (sceneText == null) sceneText = t;
			return t;
		}

		/// <summary>A sound with groups of the given sizes, each clip half a second long.</summary>
		static NGUISound Sound(string name, params int[] groupSizes)
		{
			NGUISound s = Add<NGUISound>(name);
			s.m_soundGroups = new NGUISoundGroup[groupSizes.Length];
			for (int g = 0; g < groupSizes.Length; g++)
			{
				s.m_soundGroups[g] = new NGUISoundGroup { clips = new AudioClip[groupSizes[g]] };
				for (int i = 0; i < groupSizes[g]; i++) s.m_soundGroups[g].clips[i] = new AudioClip { name = name + g + "_" + i, length = 0.5f };
			}
			if (sceneSound == null) sceneSound = s;
			return s;
		}

		static Texture2D Tex(string name)
		{
			UnityEngine.Object t;
			if (!assets.TryGetValue("tex:" + name, out t)) assets["tex:" + name] = t = new Texture2D(8, 8) { name = name };
			return (Texture2D)t;
		}

		static Texture2D[] Texs(params string[] names)
		{
			return Array.ConvertAll(names, Tex);
		}

		/// <summary>Gives each object a default clip, which Play() without a name plays.</summary>
		static void Shows(params string[] names)
		{
			foreach (string name in names) Clip(Engine.FindAny(name) ?? Auto(name), "show", 0.5f);
		}

		static void Clip(GameObject go, string name, float length, params object[] events)
		{
			AnimationClip clip = new AnimationClip { length = length };
			for (int i = 0; i + 1 < events.Length; i += 2)
				clip.AddEvent(new AnimationEvent { time = Convert.ToSingle(events[i]), functionName = (string)events[i + 1] });
			Get<Animation>(go).AddClip(clip, name);
		}

		/// <summary>The first object of that name under root (root itself included).</summary>
		internal static GameObject Child(GameObject root, string name)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (t.gameObject.name == name) return t.gameObject;
			return null;
		}

		static string Short(string field) { return field.StartsWith("m_") ? field.Substring(2) : field; }

		/// <summary>Fills every unset public field of c. Objects and components are shared by name
		/// across the scene; with parts, they are c's own, found or made under c's object (its own
		/// digits, a manager's dialogs), except the shared fields named.</summary>
		static T Wire<T>(T c, bool parts = false, params string[] shared) where T : Component
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(c) as UnityEngine.Object != null) continue;
				Type t = f.FieldType;
				string name = Short(f.Name);
				object value = null;
				if (t == typeof(NGUIText)) value = sceneText;
				else if (t == typeof(NGUISound)) value = sceneSound;
				else if (t == typeof(Camera)) value = sceneCamera;
				else if (t == typeof(Texture2D) || t == typeof(Texture)) value = Tex(name);
				else if (t == typeof(Material))
				{
					UnityEngine.Object m;
					if (!assets.TryGetValue("mat:" + name, out m)) assets["mat:" + name] = m = new Material { name = name };
					value = m;
				}
				else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				{
					bool own = parts && Array.IndexOf(shared, f.Name) < 0;
					GameObject go = own ? Child(c.gameObject, name) : Engine.FindAny(name);
					if (go == null) go = Auto(name, own ? c.gameObject : null);
					value = t == typeof(GameObject) ? (object)go : go.GetComponent(t) ?? go.AddComponent(t);
				}
				if (value != null) f.SetValue(c, value);
			}
			return c;
		}

		/// <summary>A BelnoniaButton: its art, the scene's camera and sound.</summary>
		static BelnoniaButton Button(GameObject go)
		{
			BelnoniaButton b = Get<BelnoniaButton>(go);
			b.m_textureNormalEnKrCh = Texs(go.name);
			b.m_textureNormalEnKrCh_o = Texs(go.name + "_o");
			b.m_ButtonType = ButtonType.Common;
			return Wire(b);
		}

		/// <summary>A number made of digit textures, on its own digit objects.</summary>
		static BelnoniaTextureNum Number(GameObject go, int value = 0)
		{
			BelnoniaTextureNum n = Get<BelnoniaTextureNum>(go);
			n.m_nNumber = value;
			return Wire(n, true);
		}

		/// <summary>The launch: settings applied, then the hub after 1.2 s.</summary>
		static void Loading()
		{
			MainCamera();
			GameObject edge = Obj("BackScissor");
			edge.AddComponent<Camera>();
			Engine.MakePrefab(edge);
			// On its own object, which DontDestroyOnLoad keeps into every scene.
			Obj("NGUIBackScissor").AddComponent<NGUIBackScissor>().m_objBackScissor = edge;
			BelnoniaLoadingAndSettings settings = Add<BelnoniaLoadingAndSettings>("BelnoniaLoadingAndSettings");
			settings.STORE_TYPE = StoreType.PlayStore;
			settings.PAYED_APP = PayedType.Free;
			settings.SHOW_AD = true;
			settings.m_strMoveSceneName = "result";
		}
	
		/// <summary>Six pages of help with a caption each, and a seventh that Update reads in the frame
		/// in which Next leaves the last page; Next past the last and Exit move on.</summary>
		static void Help()
		{
			MainCamera();
			Texts("text", "Hold the desk to cheat.", "Let go when the proctor looks.", "Caught twice ends the exam.",
				"Combos score more.", "Answer the quiz with the fork.", "Items help: buy them in the shop.", "Good luck!");
			HelpScript help = Add<HelpScript>("HelpScript");
			Wire(help);
			help.m_uiTxtContents.mainTexture = help.m_txtContOne;
			help.m_snhPreBt.renderer.material.mainTexture = Tex("btPre");
			help.m_snhPreBt.gameObject.SetActive(false);
		}

		/// <summary>A random tip, then the round after 4 s.</summary>
		static void SecondLoading()
		{
			MainCamera();
			Texts("text", "Tip: the proctor walks faster with your combo.", "Tip: a money item saves you once.",
				"Tip: the fork doubles the quiz reward.", "Tip: new best scores refill a ticket.");
			Wire(Add<secondLoading>("secondLoading"));
		}
	}
}
