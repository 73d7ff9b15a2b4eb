// Stand-in for Unity's Bounds: an axis-aligned box in world space.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size / 2;
		}

		/// <summary>
		/// size, min and max are read-only in this stub, while Unity lets each be set to resize or
		/// move the box.
		/// </summary>
		public Vector3 size { get { return extents * 2; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3Min(min, point), Vector3Max(max, point));
		}

		public void Encapsulate(Bounds other)
		{
			SetMinMax(Vector3Min(min, other.min), Vector3Max(max, other.max));
		}

		// Slab test: true when the ray meets the box, with the distance along the ray to where it enters (0 from inside).
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 lo = min, hi = max;
			for (int i = 0; i < 3; i++)
			{
				float o = Axis(ray.origin, i), d = Axis(ray.direction, i), a = Axis(lo, i), b = Axis(hi, i);
				if (d == 0)
				{
					if (o < a || o > b)
					{
						distance = 0;
						return false;
					}
					continue;
				}
				float t1 = (a - o) / d, t2 = (b - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = Math.Max(near, 0);
			return near <= far && far >= 0;
		}

		void SetMinMax(Vector3 lo, Vector3 hi)
		{
			extents = (hi - lo) / 2;
			center = lo + extents;
		}

		static float Axis(Vector3 v, int i)
		{
			return i == 0 ? v.x : (i == 1 ? v.y : v.z);
		}

		static Vector3 Vector3Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		static Vector3 Vector3Max(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		}
	}
}
