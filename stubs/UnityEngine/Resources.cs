// Stand-in for UnityEngine.Resources (assets the host registers by path) and ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static GameObject CreatePrefab(string path)
		{
			var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			go.asset = true;
			assets[path] = go;
			return go;
		}
		public static void Register(string path, Object asset) { assets[path] = asset; }

		static Object As(Object o, Type type)
		{
			if (o == null || type.IsInstanceOfType(o)) return o;
			var go = o as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { Object o; assets.TryGetValue(path, out o); return As(o, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.Find(type, true); }
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])Engine.Find(typeof(T), true); }
		internal static void Reset() { assets.Clear(); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Send(o, "Awake");
			Engine.Send(o, "OnEnable");
			return o;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(string className)
		{
			// Only the assembly that defines ScriptableObject is searched here, whereas Unity also
			// finds a script class by name in the game's own script assemblies.
			foreach (Type t in typeof(ScriptableObject).Assembly.GetTypes()) if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
			return null;
		}
	}
}
