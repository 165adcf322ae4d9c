// Stand-in for UnityEngine.SceneManagement: scenes the host registers by build index and name, built from code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal int index;
		internal string m_Name;
		public string name { get { return m_Name; } }
		public int buildIndex { get { return index; } }
		/// <summary>
		/// Scenes match by build index and name here; Unity compares each loaded scene's handle, so
		/// two loads of one scene differ there but are equal here.
		/// </summary>
		public static bool operator ==(Scene a, Scene b) { return a.index == b.index && a.m_Name == b.m_Name; }
		public static bool operator !=(Scene a, Scene b) { return !(a == b); }
		public override bool Equals(object o) { return o is Scene && this == (Scene)o; }
		public override int GetHashCode() { return index; }
	}

	public static class SceneManager
	{
		class Entry { public int index; public string name; public Action build; }
		static List<Entry> scenes = new List<Entry>();
		static Scene active = new Scene { index = -1 };
		static Entry next;
		static LoadSceneMode nextMode;
		static AsyncOperation nextOp;
		internal static Scene dontDestroyScene = new Scene { index = -1, m_Name = "DontDestroyOnLoad" };

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static void AddScene(int buildIndex, string name, Action build)
		{
			scenes.RemoveAll(e => e.index == buildIndex || e.name == name);
			scenes.Add(new Entry { index = buildIndex, name = name, build = build });
		}
		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { Queue(scenes.Find(e => e.index == sceneBuildIndex), "" + sceneBuildIndex, mode); }
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Queue(scenes.Find(e => e.name == sceneName), sceneName, mode); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(sceneBuildIndex, mode); return nextOp; }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(sceneName, mode); return nextOp; }

		static void Queue(Entry e, string id, LoadSceneMode mode)
		{
			nextOp = null;
			if (e == null) { Debug.LogError("Scene '" + id + "' couldn't be loaded because it has not been added to the build settings"); return; }
			next = e;
			nextMode = mode;
			nextOp = new AsyncOperation();
		}

		internal static void LoadPending()
		{
			if (next == null) return;
			Entry e = next;
			LoadSceneMode mode = nextMode;
			AsyncOperation op = nextOp;
			next = null;
			if (mode == LoadSceneMode.Single)
				foreach (Transform t in Engine.Roots()) if (!t.gameObject.dontDestroy) Engine.DestroyNow(t.gameObject);
			var scene = new Scene { index = e.index, m_Name = e.name };
			if (mode == LoadSceneMode.Single) active = scene;
			Time.levelLoadTime = Time.time;
			Engine.Load(e.build);
			op.Complete();
			if (sceneLoaded != null) sceneLoaded(scene, mode);
		}

		internal static void Reset()
		{
			scenes.Clear();
			active = new Scene { index = -1 };
			next = null;
			sceneLoaded = null;
		}
	}
}
