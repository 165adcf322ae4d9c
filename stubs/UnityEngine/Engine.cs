// Stand-in for the Unity player loop (not a Unity type; the host's and tests' handle): frames, messages,
// physics, coroutines, Invoke, deferred Destroy, scene building with deferred Awake, and Reset between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }
		internal static HashSet<Object> all = new HashSet<Object>(ReferenceEqualityComparer.Instance);
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Component> pending = new List<Component>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static int loadDepth, frame, tick;
		static Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		public static event Action Ticking;
		public static event Action Resetting;

		public static void Step(float dt = 1f / 60f)
		{
			frame++;
			Time.BeginFrame(dt);
			Input.BeginFrame();
			SceneManager.LoadPending();
			foreach (Component c in components.ToArray())
				if (!c.started && c.enabledCalled && !c.destroyed) { c.started = true; Send(c, "Start"); }
			// FixedUpdate and Physics.Simulate run exactly once per Step, whatever dt is, unlike
			// Unity, which runs them zero or more times a frame to keep pace with its fixed
			// timestep.
			Phase("FixedUpdate");
			Physics.Simulate();
			Coroutines(0);
			Phase("Update");
			Coroutines(1);
			Invokes();
			if (Ticking != null)
				foreach (Action a in Ticking.GetInvocationList())
					try { a(); } catch (Exception e) { Debug.LogException(e); }
			Phase("LateUpdate");
			Coroutines(2);
			for (int guard = 0; guard < 100; guard++)
			{
				var due = destroyQueue.FindAll(kv => kv.Value <= Time.time);
				if (due.Count == 0) break;
				destroyQueue.RemoveAll(kv => kv.Value <= Time.time);
				foreach (var kv in due) DestroyNow(kv.Key);
			}
			components.RemoveAll(c => c.destroyed);
			objects.RemoveAll(g => g.destroyed);
			Time.EndFrame(dt);
			Input.EndFrame();
		}

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			int n = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < n; i++) Step(dt);
		}

		public static bool RunUntil(Func<bool> done, float maxRealSeconds = 10f)
		{
			var sw = Stopwatch.StartNew();
			while (!done())
			{
				if (sw.Elapsed.TotalSeconds > maxRealSeconds) return false;
				Step();
				Thread.Sleep(1);
			}
			return true;
		}

		public static void Load(Action build)
		{
			loadDepth++;
			try { build(); }
			finally { EndLoad(); }
		}

		internal static void EndLoad()
		{
			if (--loadDepth > 0) return;
			Component[] list = pending.ToArray();
			pending.Clear();
			foreach (Component c in list) c.deferred = false;
			foreach (Component c in list) Refresh(c);
		}

		public static void Reset()
		{
			foreach (Object o in all) o.destroyed = true;
			all.Clear();
			objects.Clear();
			components.Clear();
			pending.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			loadDepth = frame = tick = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Resources.Reset();
			SceneManager.Reset();
			Application.Reset();
			if (Resetting != null) Resetting();
		}

		internal static void Created(Component c)
		{
			components.Add(c);
			if (loadDepth > 0) { c.deferred = true; pending.Add(c); }
		}

		// Sends Awake/OnEnable/OnDisable as the component's active and enabled state requires.
		internal static void Refresh(Component c)
		{
			GameObject go = c.m_GameObject;
			if (c.deferred || c.destroyed || go == null || go.IsAsset) return;
			bool on = go.activeInHierarchy;
			if (on && !c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
				on = go.activeInHierarchy && !c.destroyed;
			}
			bool en = on && c.EnabledSelf;
			if (en && !c.enabledCalled) { c.enabledCalled = true; Send(c, "OnEnable"); }
			else if (!en && c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
			if (!on && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, co => true);
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (GameObject g in Tree(go))
				foreach (Component c in g.components.ToArray()) Refresh(c);
		}

		internal static List<GameObject> Tree(GameObject go)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform t in list[i].transform.children) list.Add(t.gameObject);
			return list;
		}

		internal static List<Transform> Roots()
		{
			var list = new List<Transform>();
			foreach (GameObject g in objects) if (g.Live && g.transform.parent == null) list.Add(g.transform);
			return list;
		}

		static void Phase(string message)
		{
			foreach (Component c in components.ToArray())
				if (c.started && c.enabledCalled && !c.destroyed) Send(c, message);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			var go = o as GameObject;
			if (go != null)
			{
				List<GameObject> tree = Tree(go);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) Kill(c);
					Kill(g);
				}
				return;
			}
			var comp = o as Component;
			if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (comp != null)
			{
				if (comp.enabledCalled) { comp.enabledCalled = false; Send(comp, "OnDisable"); }
				if (comp.awoken) Send(comp, "OnDestroy");
				comp.gameObject.components.Remove(comp);
			}
			else if (o is ScriptableObject) { Send(o, "OnDisable"); Send(o, "OnDestroy"); }
			Kill(o);
		}

		static void Kill(Object o)
		{
			o.destroyed = true;
			all.Remove(o);
			var mb = o as MonoBehaviour;
			if (mb == null) return;
			StopCoroutines(mb, co => true);
			invokes.RemoveAll(i => i.owner == (object)mb);
		}

		internal static Object[] Find(Type type, bool everything)
		{
			var list = new List<Object>();
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				foreach (GameObject g in objects)
				{
					if (g.destroyed || (!everything && (!g.Live || !g.activeInHierarchy))) continue;
					if (type == typeof(GameObject)) list.Add(g);
					else foreach (Component c in g.components) if (type.IsInstanceOfType(c)) list.Add(c);
				}
			}
			else foreach (Object o in all) if (type.IsInstanceOfType(o) && !(o is GameObject) && !(o is Component)) list.Add(o);
			var a = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Count);
			list.CopyTo(a);
			return a;
		}

		static List<Component> Walk(Type type, GameObject go, bool inactive, int dir)
		{
			var found = new List<Component>();
			var scope = dir > 0 ? Tree(go) : new List<GameObject> { go };
			if (dir < 0) for (Transform t = go.transform.parent; t != null; t = t.parent) scope.Add(t.gameObject);
			foreach (GameObject g in scope)
				if (dir == 0 || inactive || g.activeInHierarchy)
					foreach (Component c in g.components) if (type.IsInstanceOfType(c)) found.Add(c);
			return found;
		}

		internal static T[] Collect<T>(GameObject go, bool inactive, int dir) { return Walk(typeof(T), go, inactive, dir).ConvertAll(c => (T)(object)c).ToArray(); }

		internal static Array Collect(Type type, GameObject go, bool inactive, int dir)
		{
			List<Component> l = Walk(type, go, inactive, dir);
			var a = (Component[])Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), l.Count);
			l.CopyTo(a);
			return a;
		}

		internal static bool IsNamed(Type t, string name)
		{
			for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true;
			return false;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return byName[name] = list.ToArray();
		}

		static MethodInfo FindMethod(Type type, string name, object arg)
		{
			MethodInfo other = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (arg == null) return m; other = other ?? m; }
				else if (arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) return m;
			}
			return other;
		}

		// Calls a message by name; an exception is logged and stops only this call. Returned IEnumerators run as coroutines unless raw.
		internal static object Call(object target, string name, object arg, bool raw)
		{
			MethodInfo m = FindMethod(target.GetType(), name, arg);
			return m == null ? null : Run(target, m, arg, raw);
		}

		static object Run(object target, MethodInfo m, object arg, bool raw)
		{
			try
			{
				object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
				var mb = target as MonoBehaviour;
				if (!raw && r is IEnumerator && mb != null) StartCoroutine(mb, (IEnumerator)r, null);
				return r;
			}
			catch (Exception e) { Debug.LogException(e, target as Object); return null; }
		}

		internal static void Send(object target, string name) { Call(target, name, null, false); }

		internal static bool SendToObject(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				MethodInfo m = FindMethod(c.GetType(), name, arg);
				if (m == null) continue;
				any = true;
				Run(c, m, arg, false);
			}
			return any;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy || owner.gameObject.IsAsset)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in coroutines) if (co.owner == (object)owner && !co.done && match(co)) Finish(co);
		}

		static void Finish(Coroutine co) { co.done = true; co.stack.Clear(); }

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex, co.owner); Finish(co); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				co.yieldFrame = frame;
				co.yieldTick = tick;
				var ws = y as WaitForSeconds;
				if (ws != null) co.resumeAt = Time.time + ws.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, int phase)
		{
			object w = co.wait;
			if (w is WaitForFixedUpdate) return phase == 0;
			if (w is WaitForEndOfFrame) return phase == 2;
			if (phase != 1) return false;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (co.yieldFrame >= frame) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void Coroutines(int phase)
		{
			tick++;
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.yieldTick >= tick) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
				bool ready;
				try { ready = Ready(co, phase); }
				catch (Exception e) { Debug.LogException(e, co.owner); Finish(co); continue; }
				if (ready) { co.wait = null; Advance(co); }
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Invokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || Time.time < inv.due) continue;
				if (!inv.owner) { invokes.Remove(inv); continue; }
				if (inv.rate < 0f) invokes.Remove(inv);
				else inv.due += inv.rate;
				if (FindMethod(inv.owner.GetType(), inv.method, null) == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Call(inv.owner, inv.method, null, false);
			}
		}
	}
}
