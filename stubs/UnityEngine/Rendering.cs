// Stand-in for Unity's camera, rendering holders, assets, Resources, Animation and audio: nothing
// is drawn or heard; textures, materials and meshes only hold what they are given, animations run
// their clips in time and send their events.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Camera keeps the first camera constructed as main, Resources reads files from the listed
	/// folders and caches each one by path, and Animation advances only when Engine's frame calls
	/// Tick.
	/// </summary>
	public class Camera : Behaviour
	{
		static Camera s_main;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1;

		/// <summary>
		/// Main is simply the first camera made, or the first live enabled one, unlike Unity, whose
		/// Camera.main is the first enabled camera tagged MainCamera.
		/// </summary>
		public Camera() { if (s_main == null) s_main = this; }

		public static Camera main
		{
			get
			{
				if (s_main == null) { Camera[] all = allCameras; s_main = all.Length > 0 ? all[0] : null; }
				return s_main;
			}
			set { s_main = value; }
		}
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in Engine.Objects())
					foreach (Camera c in go.GetComponents<Camera>())
						if (c.enabled && go.activeInHierarchy) list.Add(c);
				return list.ToArray();
			}
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position); }

		/// <summary>Orthographic: the screen's height spans 2 x orthographicSize around the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize * 2f / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
		}
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>The smallest valid PNG header with that size (the image data is blank).</summary>
		internal static byte[] BlankPng(int w, int h)
		{
			byte[] png = new byte[33];
			new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }.CopyTo(png, 0);
			BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(w)).CopyTo(png, 16);
			BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(h)).CopyTo(png, 20);
			png[24] = 8; png[25] = 2;
			return png;
		}

		/// <summary>Reads a PNG's size; anything else gives false.</summary>
		internal bool LoadPngSize(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
			width = System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, 16));
			height = System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, 20));
			return true;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material() { }
		public Material(Material source) { foreach (var p in source.textures) textures[p.Key] = p.Value; name = source.name; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
	}

	public class Renderer : Component
	{
		Material m_material;
		Material m_shared;
		/// <summary>One instance per renderer, as Unity makes on first use.</summary>
		public Material material
		{
			get { return m_material ?? (m_material = m_shared != null ? new Material(m_shared) : new Material()); }
			set { m_material = value; }
		}
		public Material sharedMaterial { get { return m_material ?? m_shared; } set { m_shared = value; m_material = null; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		internal override void OnCloned() { if (m_material != null) m_material = new Material(m_material); }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public int[] triangles { get; set; }
		public Vector2[] uv { get; set; }
		public Color[] colors { get; set; }
		/// <summary>
		/// These three do nothing in this stub, unlike Unity, which computes normals and bounds
		/// from the vertices.
		/// </summary>
		public void Optimize() { }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void Clear() { vertices = null; triangles = null; uv = null; colors = null; }
	}

	/// <summary>Reads assets from game/Resources and any folder the host adds.</summary>
	public static class Resources
	{
		public static readonly List<string> folders = new List<string>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			foreach (string folder in folders)
			{
				string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
				if (!Directory.Exists(dir)) continue;
				foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				{
					Object asset = Read(file);
					if (asset != null && type.IsInstanceOfType(asset)) return asset;
				}
			}
			return null;
		}

		static Object Read(string file)
		{
			Object asset;
			if (loaded.TryGetValue(file, out asset)) return asset;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".json":
				case ".txt":
					asset = new TextAsset { name = name, text = File.ReadAllText(file) };
					break;
				case ".png":
					Texture2D tex = new Texture2D(8, 8) { name = name };
					tex.LoadPngSize(File.ReadAllBytes(file));
					asset = tex;
					break;
				case ".prefab":
					// The prefab file is not read: this gives an empty object with the file's
					// name, unlike Unity, which loads the prefab's saved contents.
					asset = Engine.MakePrefab(new GameObject(name));
					break;
			}
			if (asset != null) loaded[file] = asset;
			return asset;
		}

		public static void UnloadUnusedAssets() { }
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	/// <summary>Plays clips for their length in real frame time (not scaled), sending each event's
	/// function to the object as its time passes; Loop plays on.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip m_playing;
		float m_time;

		public AnimationClip clip;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return m_playing != null; } }
		public string lastPlayed { get; private set; }

		public void AddClip(AnimationClip c, string name)
		{
			c.name = name;
			clips[name] = c;
			if (clip == null) clip = c;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string name)
		{
			AnimationClip c;
			// An unknown clip name adds an empty clip and plays it, unlike Unity, where Play
			// returns false for a clip it does not have.
			if (!clips.TryGetValue(name, out c)) AddClip(c = new AnimationClip(), name);
			m_playing = c;
			m_time = 0;
			lastPlayed = name;
			return true;
		}

		public void CrossFade(string name) { Play(name); }
		public void Stop() { m_playing = null; }

		internal void Tick(float dt)
		{
			AnimationClip c = m_playing;
			if (c == null || !enabled) return;
			float from = m_time, to = m_time + dt;
			m_time = to;
			foreach (AnimationEvent e in c.events.ToArray())
				if (e.time >= from && (e.time < to || to >= c.length) && m_playing == c && !destroyed) gameObject.SendMessage(e.functionName, null);
			if (m_playing != c || to < c.length) return;
			WrapMode mode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode;
			if (mode == WrapMode.Loop) m_time = to - c.length;
			else m_playing = null;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	/// <summary>Keeps play and stop state only; a clip plays for its length unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		float m_end = -1;
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get { return m_end >= 0 && (loop || Time.realtimeSinceStartup < m_end); } }
		public void Play() { m_end = Time.realtimeSinceStartup + (clip != null ? clip.length : 0); }
		public void Stop() { m_end = -1; }
	}
}
