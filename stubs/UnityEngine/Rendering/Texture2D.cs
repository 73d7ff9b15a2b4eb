// Stand-in for Unity's Texture2D: an image whose pixels are held in memory.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : base(width, height)
		{
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		// Uploads to the graphics card in Unity; the pixels here are already the texture.
		public void Apply()
		{
		}

		// Copies the source rect of the active render texture to (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, from.pixels[((int)source.y + y) * from.width + (int)source.x + x]);
		}
	}
}
