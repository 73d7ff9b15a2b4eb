// Stand-in for Unity's GeometryUtility: a camera's view frustum as planes, and box visibility against them.
namespace UnityEngine
{
	public static class GeometryUtility
	{
		// left, right, bottom, top, near, far; normals point into the frustum
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3 p = camera.transform.position;
			Vector3 f = camera.transform.forward;
			Vector3 bl = camera.ViewportToWorldPoint(new Vector3(0, 0, 1)) - p;
			Vector3 tl = camera.ViewportToWorldPoint(new Vector3(0, 1, 1)) - p;
			Vector3 br = camera.ViewportToWorldPoint(new Vector3(1, 0, 1)) - p;
			Vector3 tr = camera.ViewportToWorldPoint(new Vector3(1, 1, 1)) - p;
			return new Plane[] {
				Side(bl, tl, p, f), Side(br, tr, p, f), Side(bl, br, p, f), Side(tl, tr, p, f),
				new Plane(f, p + f * Camera.nearClipPlane), new Plane(-f, p + f * Camera.farClipPlane)
			};
		}

		static Plane Side(Vector3 a, Vector3 b, Vector3 point, Vector3 forward)
		{
			Vector3 n = Vector3.Cross(a, b);
			return new Plane(Vector3.Dot(n, forward) < 0 ? -n : n, point);
		}

		// False when the box lies wholly behind any plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane plane in planes)
			{
				Vector3 e = bounds.extents;
				Vector3 n = plane.normal;
				Vector3 farthest = bounds.center + new Vector3(n.x < 0 ? -e.x : e.x, n.y < 0 ? -e.y : e.y, n.z < 0 ? -e.z : e.z);
				if (plane.GetDistanceToPoint(farthest) < 0)
					return false;
			}
			return true;
		}
	}
}
