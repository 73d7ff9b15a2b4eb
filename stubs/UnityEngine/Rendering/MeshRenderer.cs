// Stand-in for Unity's MeshRenderer: a renderer of its MeshFilter's mesh.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
