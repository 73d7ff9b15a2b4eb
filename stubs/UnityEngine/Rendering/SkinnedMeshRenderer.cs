// Stand-in for Unity's SkinnedMeshRenderer: a renderer of its own mesh.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;

		internal override Mesh LocalMesh()
		{
			return sharedMesh;
		}
	}
}
