// Stand-in for UnityEngine physics: queries and trigger messages by the colliders' bounds (no physics world, no
// forces), colliders and Rigidbody as plain state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		static Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();

		// The nearest enabled collider of an active object on the mask's layers that the ray enters within the distance;
		// one around the ray's origin is not hit, as in Unity.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hit = default(RaycastHit);
			foreach (Collider c in Live())
			{
				float d;
				if ((layerMask & 1 << c.gameObject.layer) == 0 || !Enters(c.bounds, ray, out d) || d > maxDistance || (hit.collider != null && d >= hit.distance))
					continue;
				hit = new RaycastHit { point = ray.origin + ray.direction * d, distance = d, collider = c };
			}
			return hit.collider != null;
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(start, end - start), out hit, Vector3.Distance(start, end), layerMask); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { hit = default(RaycastHit); return false; }

		// The loop's physics step: OnTriggerEnter/OnTriggerExit to both objects when the bounds of two colliders, one
		// a trigger, start or stop overlapping. As in Unity, a collider that is destroyed or switched off sends no exit,
		// and the colliders of one object do not touch each other.
		internal static void Simulate()
		{
			List<Collider> live = Live();
			Bounds[] bounds = live.ConvertAll(c => c.bounds).ToArray();
			var now = new Dictionary<(int, int), (Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(bounds[i], bounds[j]))
						now[(Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()))] = (a, b);
				}
			foreach (var pair in now)
				if (!touching.ContainsKey(pair.Key))
					Contact("OnTriggerEnter", pair.Value.Item1, pair.Value.Item2);
			foreach (var pair in touching)
				if (!now.ContainsKey(pair.Key) && live.Contains(pair.Value.Item1) && live.Contains(pair.Value.Item2))
					Contact("OnTriggerExit", pair.Value.Item1, pair.Value.Item2);
			touching = now;
		}

		static void Contact(string message, Collider a, Collider b)
		{
			Engine.SendToObject(a.gameObject, message, b);
			Engine.SendToObject(b.gameObject, message, a);
		}

		static List<Collider> Live()
		{
			var list = new List<Collider>();
			foreach (Component c in Engine.components)
			{
				Collider col = c as Collider;
				if (col != null && col.enabled && !col.destroyed && col.gameObject.Live && col.gameObject.activeInHierarchy)
					list.Add(col);
			}
			return list;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			for (int i = 0; i < 3; i++)
				if (Math.Abs(a.center[i] - b.center[i]) > a.extents[i] + b.extents[i])
					return false;
			return true;
		}

		// Where the ray enters the box (slab test); false when it misses it or starts inside it.
		static bool Enters(Bounds b, Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.center[i] - b.extents[i], hi = b.center[i] + b.extents[i];
				if (d == 0f)
				{
					if (o < lo || o > hi)
						far = float.NegativeInfinity;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near >= 0f && near <= far;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		protected virtual Vector3 LocalSize { get { return Vector3.zero; } }
		protected virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(LocalCenter), Vector3.Scale(LocalSize, transform.lossyScale)); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		protected override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override Vector3 LocalSize { get { return size; } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		protected override Vector3 LocalSize { get { return new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f); } }
		protected override Vector3 LocalCenter { get { return center; } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}
}
