// Stand-in for Unity's WheelCollider: a wheel of the given radius around its position; its bounds are the ball it turns in,
// the radius scaled by the object's largest scale.
using System;

namespace UnityEngine
{
	public class WheelCollider : Collider
	{
		internal WheelCollider()
		{
			radius = 0.5f;
		}

		public float radius { get; set; }

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				float worldRadius = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
				return new Bounds(transform.position, Vector3.one * (2 * worldRadius));
			}
		}
	}
}
