// Stand-in for Unity's Collider: a shape whose world-space bounds meet other colliders and rays.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool isTrigger { get; set; }

		// Axis-aligned box around the shape in world space.
		public abstract Bounds bounds { get; }

		// The Rigidbody on this object or the nearest one above it.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 min = bounds.min, max = bounds.max;
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}
	}
}
