// The scenes the game loads, built in code as Unity built them from its scene files: each object
// named after the field that refers to it (less its m_), inspector values set small and plausible.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			Engine.AddScene("loading", Loading);
			Engine.AddScene("result", Empty);
		}

		static GameObject Obj(string name, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		static T Add<T>(string name, GameObject parent = null) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}

		static GameObject Camera(string name)
		{
			GameObject go = Obj(name);
			go.AddComponent<Camera>();
			return go;
		}

		static void Empty() { }

		/// <summary>The launch: settings applied, then the hub after 1.2 s.</summary>
		static void Loading()
		{
			GameObject cam = Camera("Camera");
			GameObject edge = Camera("BackScissor");
			Engine.MakePrefab(edge);
			NGUIBackScissor scissor = cam.AddComponent<NGUIBackScissor>();
			scissor.m_objBackScissor = edge;
			BelnoniaLoadingAndSettings settings = Add<BelnoniaLoadingAndSettings>("BelnoniaLoadingAndSettings");
			settings.STORE_TYPE = StoreType.PlayStore;
			settings.PAYED_APP = PayedType.Free;
			settings.SHOW_AD = true;
			settings.m_strMoveSceneName = "result";
		}
	}
}
