// Stand-in for Unity's Texture: a named image of width by height pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		// row by row from the bottom left
		internal Color[] pixels;

		internal Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
	}
}
