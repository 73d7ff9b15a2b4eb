// Stand-in for Unity's MeshFilter: the mesh its object's renderer shows.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}
