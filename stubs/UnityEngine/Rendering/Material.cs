// Stand-in for Unity's Material: the colour and texture offset it holds (white by default).
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;

		internal Material()
		{
		}

		public Material(Material source)
		{
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
		}
	}
}
