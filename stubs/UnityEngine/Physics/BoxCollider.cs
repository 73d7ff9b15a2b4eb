// Stand-in for Unity's BoxCollider: a box of the given size around center, in the object's local space.
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		internal BoxCollider()
		{
			size = Vector3.one;
		}

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		// The box's world half-axes, summed by absolute value on each world axis, give the extents.
		public override Bounds bounds
		{
			get
			{
				Vector3 half = Vector3.Scale(size, transform.lossyScale) / 2;
				Quaternion rotation = transform.rotation;
				Vector3 x = rotation * new Vector3(half.x, 0, 0), y = rotation * new Vector3(0, half.y, 0), z = rotation * new Vector3(0, 0, half.z);
				Vector3 extents = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
				return new Bounds(transform.TransformPoint(center), extents * 2);
			}
		}
	}
}
