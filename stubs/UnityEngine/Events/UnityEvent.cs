// Stand-in for UnityEngine.Events: UnityEvent family and UnityAction delegates (runtime listeners; there are no inspector-set listeners here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	[Serializable]
	public abstract class UnityEventBase
	{
		List<Delegate> m_Calls = new List<Delegate>();
		protected void Add(Delegate call) { if (call != null) m_Calls.Add(call); }
		protected void Remove(Delegate call) { m_Calls.RemoveAll(c => c.Equals(call)); }
		// Listeners added or removed while invoking take effect from the next Invoke.
		protected Delegate[] Calls() { return m_Calls.ToArray(); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		/// <summary>
		/// This stub always gives 0, unlike Unity, where the count is the number of listeners
		/// stored with the serialized event.
		/// </summary>
		public int GetPersistentEventCount() { return 0; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (Delegate d in Calls()) ((UnityAction)d)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 a0) { foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(a0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 a0, T1 a1) { foreach (Delegate d in Calls()) ((UnityAction<T0, T1>)d)(a0, a1); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
		public void Invoke(T0 a0, T1 a1, T2 a2) { foreach (Delegate d in Calls()) ((UnityAction<T0, T1, T2>)d)(a0, a1, a2); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2, T3> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { Remove(call); }
		public void Invoke(T0 a0, T1 a1, T2 a2, T3 a3) { foreach (Delegate d in Calls()) ((UnityAction<T0, T1, T2, T3>)d)(a0, a1, a2, a3); }
	}
}
