// Stand-in for Photon's ExitGames.Client.Photon.Hashtable and PUN 1.x's Extensions (ToStringFull, GetPhotonView).
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }
		public Hashtable(int x) : base(x) { }
		public new object this[object key]
		{
			get { object v; TryGetValue(key, out v); return v; }
			set { base[key] = value; }
		}
		public new IEnumerator<DictionaryEntry> GetEnumerator()
		{
			foreach (KeyValuePair<object, object> kv in (Dictionary<object, object>)this) yield return new DictionaryEntry(kv.Key, kv.Value);
		}
		public override string ToString() { return this.ToStringFull(); }
	}
}

public static class Extensions
{
	public static string ToStringFull(this IDictionary origin)
	{
		if (origin == null) return "null";
		var sb = new StringBuilder("{");
		foreach (DictionaryEntry e in origin)
		{
			if (sb.Length > 1) sb.Append(", ");
			sb.Append("(" + e.Key.GetType().Name + ")" + e.Key + "=");
			sb.Append(e.Value == null ? "null" : "(" + e.Value.GetType().Name + ")" + (e.Value is IDictionary ? ((IDictionary)e.Value).ToStringFull() : e.Value.ToString()));
		}
		return sb.Append("}").ToString();
	}

	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
