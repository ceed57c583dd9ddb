// Stand-in for UnityEngine (Unity 4 engine): colliders as spheres/boxes around their transform, and Physics.Raycast against them.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		// distance along the ray (direction normalized) to the surface, or -1 when missed or when the origin is inside
		internal abstract float Intersect(Vector3 origin, Vector3 direction, out Vector3 normal);

		internal float MaxScale()
		{
			Vector3 s = transform.lossyScale;
			return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}

		internal static float SphereHit(Vector3 center, float radius, Vector3 origin, Vector3 direction, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 oc = origin - center;
			float b = Vector3.Dot(oc, direction), c = oc.sqrMagnitude - radius * radius;
			if (c <= 0f) return -1f;
			float disc = b * b - c;
			if (disc < 0f || b > 0f) return -1f;
			float t = -b - (float)Math.Sqrt(disc);
			normal = (origin + direction * t - center).normalized;
			return t;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Intersect(Vector3 origin, Vector3 direction, out Vector3 normal)
		{
			return SphereHit(transform.TransformPoint(center), radius * MaxScale(), origin, direction, out normal);
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		internal override float Intersect(Vector3 origin, Vector3 direction, out Vector3 normal)
		{
			// Treated as a sphere whose radius is max(radius, height/2) times the largest scale,
			// unlike Unity, which tests the real capsule; e.g. radius 0.5 and height 2 give a
			// sphere of radius 1, so rays passing beside the capsule's narrow sides still hit.
			return SphereHit(transform.TransformPoint(center), Math.Max(radius, height * 0.5f) * MaxScale(), origin, direction, out normal);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override float Intersect(Vector3 origin, Vector3 direction, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
			Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
			// Works in world axes around the box center, so the box ignores the transform's
			// rotation here, unlike Unity, where a BoxCollider turns with its object.
			float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, d = { direction.x, direction.y, direction.z }, h = { half.x, half.y, half.z };
			if (Math.Abs(o[0]) < h[0] && Math.Abs(o[1]) < h[1] && Math.Abs(o[2]) < h[2]) return -1f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > h[i]) return -1f; continue; }
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > near) { near = t1; axis = i; }
				far = Math.Min(far, t2);
				if (near > far) return -1f;
			}
			if (near < 0f) return -1f;
			float sign = d[axis] > 0f ? -1f : 1f;
			normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
			return near;
		}
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Object o in Engine.LiveObjects(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = c.Intersect(origin, dir, out Vector3 normal);
				if (t < 0f || t > distance || (found && t >= hitInfo.distance)) continue;
				found = true;
				hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = c };
			}
			return found;
		}
	}
}
