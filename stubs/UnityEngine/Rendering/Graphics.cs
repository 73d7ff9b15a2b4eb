// Stand-in for Unity's Graphics: immediate drawing, which draws nothing here.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera)
		{
		}
	}
}
