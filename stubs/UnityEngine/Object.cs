// Stand-in for UnityEngine.Object: names, instance ids, fake-null, Instantiate (deep copy), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = --nextId;
		string m_Name = "";
		internal bool destroyed;

		public Object() { Engine.all.Add(this); }
		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// The flag is ignored and the object is destroyed either way, unlike Unity, which refuses
		/// to destroy an asset unless allowDestroyingAssets is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go) go.transform.root.gameObject.dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type) { Object[] a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.Find(type, false); }
	}

	// Deep copy of objects and hierarchies, as Unity's serialization would copy them.
	static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject srcRoot = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (srcRoot == null)
			{
				Object copy = (Object)Create(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Engine.loadDepth++;
			GameObject root;
			try
			{
				root = Build(srcRoot, map);
				root.name = srcRoot.name + "(Clone)";
				foreach (var kv in map)
				{
					if (!(kv.Key is Component)) continue;
					var b = kv.Key as Behaviour;
					if (b != null) ((Behaviour)kv.Value).m_Enabled = b.m_Enabled;
					CopyFields(kv.Key, kv.Value, map, 0);
				}
				Transform t = root.transform, st = srcRoot.transform;
				if (parent != null) t.SetParent(parent, false);
				if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
				else if (parent == null || worldStays) { t.position = st.position; t.rotation = st.rotation; }
			}
			finally { Engine.EndLoad(); }
			return map[original];
		}

		static GameObject Build(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_Active = src.m_Active;
			map[src] = go;
			Transform st = src.transform;
			Transform t = st.GetType() == typeof(Transform) ? go.transform : (Transform)go.AddComponent(st.GetType());
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[st] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Create(c.GetType());
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform ch in st.children) Build(ch.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		internal static object Create(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		static bool StandIn(Type t)
		{
			string ns = t.Namespace ?? "";
			return ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns == "TMPro" || ns.StartsWith("DG.");
		}

		static bool Core(Type t) { return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(ScriptableObject); }

		internal static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || (t.Namespace ?? "").StartsWith("System")) return false;
			return StandIn(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		internal static IEnumerable<FieldInfo> Fields(Type type, bool json)
		{
			for (Type t = type; t != null && t != typeof(object) && !Core(t); t = t.BaseType)
			{
				bool all = !json && StandIn(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!all && ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || !Serializable(f.FieldType))) continue;
					yield return f;
				}
			}
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType(), false)) f.SetValue(dst, Copy(f.GetValue(src), map, depth));
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the copy, unlike Unity's serialization, which fills a
			// null field of a serializable class or a null list with a new empty instance when it
			// copies an object.
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Delegate d = v as Delegate;
			if (d != null)
			{
				Object target = d.Target as Object, m;
				return target != null && d.GetInvocationList().Length == 1 && map.TryGetValue(target, out m) ? Delegate.CreateDelegate(d.GetType(), m, d.Method) : d;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
			Array a = v as Array;
			if (a != null)
			{
				if (a.Rank != 1) return a.Clone();
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) l.Add(Copy(x, map, depth + 1));
				return l;
			}
			IDictionary dict = v as IDictionary;
			if (dict != null && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) nd[Copy(e.Key, map, depth + 1)] = Copy(e.Value, map, depth + 1);
				return nd;
			}
			if ((t.Namespace ?? "").StartsWith("System") || !Serializable(t) || (t.IsValueType && StandIn(t))) return v;
			object n = t.IsValueType ? v : Create(t);
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}
}
