// Stand-in for Unity's Plane: a unit normal and the distance from the origin (points p with normal.p + distance = 0).
namespace UnityEngine
{
	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		internal Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		internal float GetDistanceToPoint(Vector3 point)
		{
			return Vector3.Dot(normal, point) + distance;
		}
	}
}
