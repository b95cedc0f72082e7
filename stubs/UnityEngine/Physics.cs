// Stand-in for the Unity engine (UnityEngine), not the engine: colliders as world axis-aligned boxes,
// Physics.Raycast against them, CharacterController and Rigidbody.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		// A box of this size around the object's position plus centre.
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;

		/// <summary>
		/// The object's rotation is ignored and the box stays axis-aligned in world space, unlike
		/// Unity's BoxCollider, which turns with its transform.
		/// </summary>
		internal Vector3 min { get { return transform.position + center - size / 2; } }
		internal Vector3 max { get { return transform.position + center + size / 2; } }
		internal static bool Overlap(Vector3 a, Vector3 b, Vector3 c, Vector3 d) { return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		internal const int AllLayers = ~0;
		const int IgnoreRaycastLayer = 1 << 2;

		internal static IEnumerable<Collider> Colliders(int layerMask)
		{
			return PlayerLoop.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
				.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			return Raycast(origin, direction, out hit, distance, ~IgnoreRaycastLayer);
		}

		// The nearest box that the ray enters within distance; a box the ray starts inside is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default(RaycastHit);
			Vector3 d = direction.normalized;
			float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
			foreach (Collider c in Colliders(layerMask).ToArray())
			{
				Vector3 a = c.min, b = c.max;
				float[] lo = { a.x, a.y, a.z }, hi = { b.x, b.y, b.z };
				if (Enumerable.Range(0, 3).All(i => o[i] > lo[i] && o[i] < hi[i])) continue;
				float enter = 0, exit = distance;
				int axis = -1;
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					if (Math.Abs(dir[i]) < 1e-9f)
					{
						if (o[i] < lo[i] || o[i] > hi[i]) exit = -1;
						continue;
					}
					float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
					if (Math.Min(t1, t2) > enter) { enter = Math.Min(t1, t2); axis = i; }
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter > exit || (hit.collider != null && enter >= hit.distance)) continue;
				float[] n = new float[3];
				if (axis >= 0) n[axis] = -Math.Sign(dir[axis]);
				hit = new RaycastHit { point = origin + d * enter, normal = new Vector3(n[0], n[1], n[2]), distance = enter, collider = c };
			}
			return hit.collider != null;
		}
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Component
	{
		public float height = 2;

		// Moves by motion; a downward move stops on the ground under the controller's feet.
		public CollisionFlags Move(Vector3 motion)
		{
			// Only a downward move is checked, and only against the ground below. Sideways motion
			// passes through colliders, unlike Unity's CharacterController, which is stopped by
			// them.
			Vector3 p = transform.position + new Vector3(motion.x, 0, motion.z);
			RaycastHit hit;
			CollisionFlags flags = CollisionFlags.None;
			if (motion.y < 0 && Physics.Raycast(p, Vector3.down, out hit, height / 2 - motion.y))
			{
				p.y = hit.point.y + height / 2;
				flags = CollisionFlags.Below;
			}
			else p.y += motion.y;
			transform.position = p;
			return flags;
		}
	}

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous }

	public class Rigidbody : Component
	{
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
	}
}
