// Stand-in for Unity's 2D physics queries: point and ray tests against enabled colliders on active objects; no simulation.
using System;

namespace UnityEngine
{
	/// <summary>A set of layers, one bit per layer.</summary>
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public class Collider2D : Behaviour
	{
		/// <summary>The world box the collider covers (z size 0).</summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	/// <summary>A box of size, moved by offset, both scaled by the transform's lossyScale, around its world position.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset = Vector2.zero;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 p = transform.position;
				Vector3 centre = new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z);
				return new Bounds(centre, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;

		public Transform transform => collider != null ? collider.transform : null;
	}

	/// <summary>
	/// Where several colliders match, the nearest along the ray wins, then the one with the lowest
	/// world z (nearest the camera), then the first found.
	/// </summary>
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D best = default;
			float bestZ = 0;
			Vector2 dir = direction.normalized;
			foreach (Collider2D c in Candidates(layerMask))
			{
				float t;
				if (!RayHits(c.bounds, origin, dir, out t) || t > distance)
					continue;
				float z = c.transform.position.z;
				if (best.collider == null || t < best.distance || (t == best.distance && z < bestZ))
				{
					best = new RaycastHit2D { collider = c, distance = t };
					bestZ = z;
				}
			}
			return best;
		}

		public static Collider2D OverlapPoint(Vector2 point)
		{
			return Raycast(point, Vector2.zero, 0).collider;
		}

		static System.Collections.Generic.IEnumerable<Collider2D> Candidates(int layerMask)
		{
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (c != null && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
					yield return c;
			}
		}

		// Distance along dir (unit or zero) at which the ray enters the box; 0 when it starts inside.
		static bool RayHits(Bounds b, Vector2 o, Vector2 dir, out float t)
		{
			Vector3 lo = b.min, hi = b.max;
			float tMin = 0, tMax = float.PositiveInfinity;
			if (!Slab(o.x, dir.x, lo.x, hi.x, ref tMin, ref tMax) || !Slab(o.y, dir.y, lo.y, hi.y, ref tMin, ref tMax))
			{
				t = 0;
				return false;
			}
			t = tMin;
			return true;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float tMin, ref float tMax)
		{
			if (d == 0)
				return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}
	}
}
