// Stand-in for plyCommon (plyBlox/plyGame shared helpers): UniqueID, plyCurve, plyUtil.
using System;
using UnityEngine;

namespace plyCommon
{
	[Serializable]
	public class UniqueID
	{
		public string id = "";
		public UniqueID() { }
		public UniqueID(string s) { id = s ?? ""; }
		public override string ToString() { return id; }
		public override bool Equals(object o) { return o is UniqueID u && u.id == id; }
		public override int GetHashCode() { return id.GetHashCode(); }
		public static bool operator ==(UniqueID a, UniqueID b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b)); }
		public static bool operator !=(UniqueID a, UniqueID b) { return !(a == b); }
	}

	// A curve of `count` points rising linearly from minY to maxY; x is the point index.
	[Serializable]
	public class plyCurve
	{
		public int[] values;
		public plyCurve(int count, int minY, int maxY)
		{
			values = new int[Math.Max(count, 0)];
			for (int i = 0; i < values.Length; i++) values[i] = values.Length < 2 ? minY : minY + (int)Math.Round((maxY - minY) * (double)i / (values.Length - 1));
		}
		public int GetYValue(int x) { return values.Length == 0 ? 0 : values[Mathf.Clamp(x, 0, values.Length - 1)]; }
		// The last point whose y is not above the given y.
		public int GetXValue(float y)
		{
			int x = 0;
			while (x + 1 < values.Length && values[x + 1] <= y) x++;
			return x;
		}
	}

	public static class plyUtil
	{
		public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
		{
			return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
		}
	}
}
