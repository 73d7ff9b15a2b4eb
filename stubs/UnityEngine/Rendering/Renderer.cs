// Stand-in for Unity's Renderer: its materials, whether it is enabled, and its world bounds.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		// shared with the renderer's copies, as Unity's shared materials are
		public Material[] materials = new Material[] { new Material() };

		public Material material
		{
			get { return materials[0]; }
		}

		// World axis-aligned box around the mesh's bounds (a unit cube without a mesh) under the transform.
		public Bounds bounds
		{
			get
			{
				Mesh mesh = LocalMesh();
				Bounds local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 e = local.extents;
					world.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				}
				return world;
			}
		}

		internal virtual Mesh LocalMesh()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			return filter != null ? filter.sharedMesh : null;
		}
	}
}
