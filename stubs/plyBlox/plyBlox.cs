// Stand-in for plyBlox (plyBloxKit) runtime: the plyBlox component, plyEvent, plyEventHandler, plyVar, plyBloxGlobal.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace plyBloxKit
{
	[AttributeUsage(AttributeTargets.Class)]
	public class plyEventAttribute : Attribute
	{
		public string Path, Name, Description;
		public plyEventAttribute(string path, string name) { Path = path; Name = name; }
	}

	public class plyEventArg
	{
		public string name;
		public object value;
		public plyEventArg(string name, object value) { this.name = name; this.value = value; }
	}

	// An event of a blox: its ident comes from its [plyEvent] attribute; its blocks run in order.
	[Serializable]
	public class plyEvent
	{
		public string name, uniqueIdent = "";
		public plyBlox blox;
		public List<plyBlock> blocks = new List<plyBlock>();
		Dictionary<string, object> temp = new Dictionary<string, object>();
		public plyEvent()
		{
			plyEventAttribute a = (plyEventAttribute)Attribute.GetCustomAttribute(GetType(), typeof(plyEventAttribute));
			if (a != null) uniqueIdent = a.Name;
		}
		public virtual Type HandlerType() { return null; }
		public bool TempVariableDefined(string n) { return temp.ContainsKey(n); }
		public object GetTempVarValue(string n) { object v; temp.TryGetValue(n, out v); return v; }
		public void SetTempVarValue(string n, object v) { temp[n] = v; }
		internal void ClearTempVariables() { temp.Clear(); }
		internal plyEvent Copy()
		{
			plyEvent c = (plyEvent)MemberwiseClone();
			c.temp = new Dictionary<string, object>();
			c.blocks = new List<plyBlock>(blocks);
			c.blox = null;
			return c;
		}
	}

	// Base of the components that receive events of one HandlerType and run them.
	public class plyEventHandler : MonoBehaviour
	{
		public plyBlox bloxObject;
		protected virtual void Awake() { if (bloxObject == null) bloxObject = GetComponent<plyBlox>(); }
		public virtual void StateChanged() { }
		public virtual void AddEvent(plyEvent e) { }
		public virtual void CheckEvents() { }
		public void RunEvents(List<plyEvent> events, params plyEventArg[] args)
		{
			foreach (plyEvent e in events.ToArray()) (e.blox != null ? e.blox : bloxObject).RunEvent(e, args);
		}
	}

	[Serializable]
	public class plyVar
	{
		public string name;
		public object value;
		public plyVar() { }
		public plyVar(string name, object value) { this.name = name; this.value = value; }
		public object GetValue() { return value; }
		public bool boolValue { get { return Convert.ToBoolean(value, CultureInfo.InvariantCulture); } set { this.value = value; } }
		public string stringValue { get { return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture); } set { this.value = value; } }
	}

	// Global variables shared by every blox; the host sets them with SetVarValue.
	public class plyBloxGlobal
	{
		static plyBloxGlobal instance;
		static plyBloxGlobal() { Engine.Resetting += () => instance = null; }
		public static plyBloxGlobal Instance { get { return instance ?? (instance = new plyBloxGlobal()); } }
		Dictionary<string, plyVar> variables = new Dictionary<string, plyVar>();
		public bool VariableDefined(string n) { return variables.ContainsKey(n); }
		public plyVar GetVariable(string n) { plyVar v; variables.TryGetValue(n, out v); return v; }
		public object GetVarValue(string n) { plyVar v = GetVariable(n); return v == null ? null : v.value; }
		public void SetVarValue(string n, object v) { if (VariableDefined(n)) variables[n].value = v; else variables[n] = new plyVar(n, v); }
	}

	// The blox component: local variables and lists, and events; on Awake each event goes to the handler of its HandlerType().
	public class plyBlox : MonoBehaviour
	{
		public List<plyEvent> events = new List<plyEvent>();
		public UnityEvent<plyEvent> onBloxEvent = new UnityEvent<plyEvent>();
		Dictionary<string, object> locals = new Dictionary<string, object>();
		List<plyEventHandler> handlers = new List<plyEventHandler>();
		bool awoken;
		public plyBloxGlobal BloxGlobal { get { return plyBloxGlobal.Instance; } }

		protected void Awake()
		{
			awoken = true;
			for (int i = 0; i < events.Count; i++) events[i] = Attach(events[i]);
			foreach (plyEventHandler h in handlers) h.CheckEvents();
		}

		// Adds an event built in code; after Awake it goes to its handler at once.
		public void AddEvent(plyEvent e)
		{
			events.Add(awoken ? Attach(e) : e);
			if (awoken) foreach (plyEventHandler h in handlers) h.CheckEvents();
		}

		// Events and blocks still owned by another blox (copied by Instantiate) are copied first.
		plyEvent Attach(plyEvent e)
		{
			if (e.blox != null && e.blox != this) e = e.Copy();
			e.blox = this;
			if (e.name == null) e.name = e.uniqueIdent;
			for (int i = 0; i < e.blocks.Count; i++) e.blocks[i] = Setup(e.blocks[i], e);
			Type t = e.HandlerType();
			if (t == null) return e;
			plyEventHandler h = (plyEventHandler)GetComponent(t);
			if (h == null) h = (plyEventHandler)gameObject.AddComponent(t);
			h.bloxObject = this;
			if (!handlers.Contains(h)) { handlers.Add(h); h.StateChanged(); }
			h.AddEvent(e);
			return e;
		}

		plyBlock Setup(plyBlock b, plyEvent e)
		{
			if (b.owningBlox != null && b.owningBlox != this) b = b.Copy();
			b.owningBlox = this;
			b.owningEvent = e;
			foreach (FieldInfo f in b.BlockFields()) f.SetValue(b, Setup((plyBlock)f.GetValue(b), e));
			b.Created();
			b.Initialise();
			return b;
		}

		public plyEvent GetEvent(string n) { return events.Find(e => e.name == n); }
		public void TriggerEvent(string n) { foreach (plyEvent e in events.FindAll(e => e.name == n)) RunEvent(e); }

		// Runs the blocks in order with the args as temp variables; an error-like return ends the run.
		public void RunEvent(plyEvent e, params plyEventArg[] args)
		{
			if (e == null || !enabled) return;
			foreach (plyEventArg a in args) e.SetTempVarValue(a.name, a.value);
			try
			{
				foreach (plyBlock b in e.blocks)
				{
					if (!b.blockIsValid) { b.Log(LogType.Error, "block is not valid"); break; }
					BlockReturn r = b.Run(BlockReturn.OK);
					if (r < BlockReturn.Error) continue;
					if (r == BlockReturn.Error && b.stopAllOnError) enabled = false;
					break;
				}
				onBloxEvent.Invoke(e);
			}
			finally { e.ClearTempVariables(); }
		}

		public bool LocalVariableDefined(string n) { return locals.ContainsKey(n); }
		public object GetLocalVarValue(string n) { object v; locals.TryGetValue(n, out v); return v; }
		public void SetLocalVarValue(string n, object v) { locals[n] = v; }
		public List<object> GetList(string n) { return GetLocalVarValue(n) as List<object>; }
		public void CreateList(string n) { locals[n] = new List<object>(); }
		public void AddToList(string n, object v) { if (GetList(n) == null) CreateList(n); GetList(n).Add(v); }

		// One line per variable: name, type and invariant text, separated by '\x1F'; values that are not IConvertible are skipped (the flag is unused: no persistence settings here).
		public string EncodeLocalVariables(bool onlyPersistable)
		{
			var sb = new System.Text.StringBuilder();
			foreach (KeyValuePair<string, object> kv in locals)
				if (kv.Value is IConvertible c) sb.Append(kv.Key).Append('\x1F').Append(kv.Value.GetType().FullName).Append('\x1F').Append(c.ToString(CultureInfo.InvariantCulture)).Append('\n');
			return sb.ToString();
		}

		public void DecodeLocalVariables(string data)
		{
			foreach (string line in (data ?? "").Split('\n'))
			{
				string[] p = line.Split('\x1F');
				if (p.Length == 3) locals[p[0]] = Convert.ChangeType(p[2], Type.GetType(p[1]), CultureInfo.InvariantCulture);
			}
		}
	}
}
