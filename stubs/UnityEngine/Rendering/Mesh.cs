// Stand-in for Unity's Mesh: vertices, uvs, triangles and the bounds of its vertices.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}

		public void RecalculateBounds()
		{
			bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertices)
				bounds.Encapsulate(v);
		}

		// Nothing is lit here, so no normals are kept.
		public void RecalculateNormals()
		{
		}
	}
}
