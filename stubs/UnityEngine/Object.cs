// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only the members the game calls, run by Engine's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Objects count as null once flagged destroyed, so equality and the bool conversion treat a
	/// destroyed object like null. GameObject keeps its component list, and Transform keeps the
	/// parent and child links that Engine walks for activation, destruction and Instantiate copies.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string m_name;

		public string name { get { return m_name; } set { m_name = value; } }

		public override bool Equals(object other) { return this == other as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		/// <summary>Like Unity, a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float delay)
		{
			if (!IsNull(obj)) Engine.ScheduleDestroy(obj, Time.time + delay);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.Root().gameObject.m_keep = true;
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = source.CloneTree();
			if (original is GameObject) return copy;
			return copy.components[source.components.IndexOf((Component)original)];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool m_active = true;
		internal bool m_keep;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public bool activeSelf { get { return m_active; } }
		/// <summary>Active itself and under active parents.</summary>
		public bool activeInHierarchy
		{
			get { return m_active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (m_active == value) return;
			if (!value) foreach (GameObject g in transform.Tree()) if (g.activeInHierarchy) Engine.Disabled(g);
			m_active = value;
			if (value) Engine.Enabled(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Added(c);
			return c;
		}

		void Attach(Component c)
		{
			c.m_gameObject = this;
			// The component's name is copied once here, so renaming the object later leaves its
			// components with the old name, unlike Unity, where a component's name is always its
			// GameObject's name.
			c.name = name;
			components.Add(c);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (!c.destroyed && c is T) return c as T;
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) list.Add(c as T);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			// Inactive children are included here, unlike Unity, whose GetComponentsInChildren
			// without an argument skips components on inactive objects.
			foreach (GameObject go in transform.Tree()) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>Calls the method on every component that has it, non-public ones too.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				Engine.Call(c, m, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name) { return Engine.Find(name); }

		/// <summary>Copies this object with its children and components; references inside the
		/// copied tree are pointed at the copies.</summary>
		internal GameObject CloneTree()
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyNode(map, null);
			foreach (Object o in map.Values) Remap(o, map);
			foreach (Object o in map.Values)
				if (o is Component) ((Component)o).OnCloned();
			foreach (Object o in map.Values)
				if (o is Component) Engine.Added((Component)o);
			return copy;
		}

		GameObject CopyNode(Dictionary<Object, Object> map, Transform parent)
		{
			GameObject go = (GameObject)ShallowCopy();
			map[this] = go;
			go.components = new List<Component>();
			go.m_keep = false;
			foreach (Component c in components)
			{
				if (c.destroyed) continue;
				Component cc = (Component)c.ShallowCopy();
				map[c] = cc;
				go.components.Add(cc);
				if (c == m_transform) go.m_transform = (Transform)cc;
			}
			Transform t = go.m_transform;
			t.children = new List<Transform>();
			t.m_parent = parent;
			if (parent != null) parent.children.Add(t);
			Engine.Register(go);
			foreach (Transform child in m_transform.children.ToArray())
				if (!child.destroyed) child.gameObject.CopyNode(map, t);
			return go;
		}

		static void Remap(Object o, Dictionary<Object, Object> map)
		{
			for (Type type = o.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o);
					Object mapped;
					if (v is Object && map.TryGetValue((Object)v, out mapped))
						f.SetValue(o, mapped);
					else if (v is Object[])
					{
						Object[] arr = (Object[])((Object[])v).Clone();
						bool changed = false;
						for (int i = 0; i < arr.Length; i++)
							if (arr[i] != null && map.TryGetValue(arr[i], out mapped)) { arr[i] = mapped; changed = true; }
						if (changed) f.SetValue(o, arr);
					}
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public Camera camera { get { return m_gameObject.camera; } }

		public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return m_gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }

		/// <summary>Called on a copy made by Instantiate, after its references are remapped.</summary>
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				// Turning a behaviour off calls no OnDisable in this stub, unlike Unity, which
				// calls it when an active, enabled behaviour is disabled.
				if (value && gameObject.activeInHierarchy) Engine.Invoke(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal override void OnCloned() { awoken = false; started = false; }

		/// <summary>Runs the routine at once up to its first yield, then once a frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)Engine.Call(this, m, value));
		}

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int lastFrame;
		internal bool done;
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_rotation = Quaternion.identity;
		Vector3 m_localScale = new Vector3(1, 1, 1);

		/// <summary>World position: the parent's plus the local offset (no parent rotation or scale).</summary>
		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
			set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
		}
		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion rotation { get { return m_rotation; } set { m_rotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public int childCount { get { return children.Count; } }

		/// <summary>Setting the parent keeps the world position, as in Unity.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				if (m_parent != null) m_parent.children.Remove(this);
				m_parent = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Transform FindChild(string name)
		{
			foreach (Transform t in children) if (!t.destroyed && t.gameObject.name == name) return t;
			return null;
		}
		public Transform GetChild(int index) { return children[index]; }

		internal Transform Root() { return m_parent == null ? this : m_parent.Root(); }

		internal IEnumerable<GameObject> Tree()
		{
			yield return gameObject;
			foreach (Transform child in children.ToArray())
				foreach (GameObject go in child.Tree()) yield return go;
		}
	}
}
