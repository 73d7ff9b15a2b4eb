// Stand-in for Unity's RenderTexture: a texture a camera renders into.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		internal RenderTexture(int width, int height) : base(width, height)
		{
		}

		public static RenderTexture GetTemporary(int width, int height)
		{
			return new RenderTexture(width, height);
		}

		// Unity pools released textures; here the garbage collector takes them.
		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}
}
