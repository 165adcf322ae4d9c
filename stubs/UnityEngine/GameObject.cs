// Stand-in for UnityEngine.GameObject: components, activation, tags, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool m_Active = true;
		internal bool asset;
		internal bool dontDestroy;
		internal Scene m_Scene;
		Transform m_Transform;
		/// <summary>
		/// This stub accepts any string and compares it as is, unlike Unity, which throws when a
		/// tag not defined in the project's tag list is assigned.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// This stub stores any int, unlike Unity, which rejects a layer outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Scene = SceneManager.GetActiveScene();
			Engine.objects.Add(this);
			Attach(new Transform());
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public Scene scene { get { return dontDestroy ? SceneManager.dontDestroyScene : m_Scene; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && !destroyed && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); } }
		internal bool IsAsset { get { for (Transform t = m_Transform; t != null; t = t.parent) if (t.gameObject.asset) return true; return false; } }
		internal bool Live { get { return !destroyed && !IsAsset; } }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			Engine.RefreshTree(this);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			var t = c as Transform;
			if (t != null && m_Transform != null)
			{
				m_Transform.ReplaceWith(t);
				components[0] = t;
			}
			else components.Add(c);
			if (t != null) m_Transform = t;
			Engine.Created(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if (typeof(Transform).IsAssignableFrom(type) && type.IsInstanceOfType(m_Transform)) return m_Transform;
			// This stub does not check DisallowMultipleComponent, so another instance of such a
			// type is still added, unlike Unity, which refuses to add a second component of that
			// type.
			var c = (Component)Activator.CreateInstance(type, true);
			// As Unity's serializer does, a new component's serialized UnityEvent fields are never null.
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
			Attach(c);
			Engine.Refresh(c);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T) return (T)(object)c; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public Component GetComponent(string type) { foreach (Component c in components) if (Engine.IsNamed(c.GetType(), type)) return c; return null; }
		public T[] GetComponents<T>() { return Engine.Collect<T>(this, true, 0); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type) { return (Component[])Engine.Collect(type, this, true, 0); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { T[] a = Engine.Collect<T>(this, includeInactive, 1); return a.Length > 0 ? a[0] : default(T); }
		public Component GetComponentInChildren(Type type) { var a = Engine.Collect(type, this, false, 1); return a.Length > 0 ? (Component)a.GetValue(0) : null; }
		public T[] GetComponentsInChildren<T>() { return Engine.Collect<T>(this, false, 1); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Collect<T>(this, includeInactive, 1); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return (Component[])Engine.Collect(type, this, includeInactive, 1); }
		public T GetComponentInParent<T>() { T[] a = Engine.Collect<T>(this, false, -1); return a.Length > 0 ? a[0] : default(T); }
		public Component GetComponentInParent(Type type) { var a = Engine.Collect(type, this, false, -1); return a.Length > 0 ? (Component)a.GetValue(0) : null; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.activeInHierarchy) any |= Engine.SendToObject(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (GameObject g in Engine.Tree(this)) if (g.activeInHierarchy) any |= Engine.SendToObject(g, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			int start = name.StartsWith("/") ? 1 : 0;
			foreach (GameObject g in Engine.objects)
			{
				if (!g.Live || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = parts.Length - 1;
				while (i >= start && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < start && (start == 0 || t == null)) return g;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject g in Engine.objects) if (g.Live && g.tag == tag && g.activeInHierarchy) list.Add(g);
			return list.ToArray();
		}
	}
}
