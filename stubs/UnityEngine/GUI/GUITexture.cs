// Stand-in for Unity's GUITexture: a texture over the viewport rect of its transform (position and scale) plus pixelInset.
namespace UnityEngine
{
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;

		internal override ScreenItem ToScreenItem()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			float width = s.x * Engine.ScreenWidth + pixelInset.width;
			float height = s.y * Engine.ScreenHeight + pixelInset.height;
			float y = p.y * Engine.ScreenHeight + pixelInset.y;
			return new ScreenItem { kind = "guitexture", rect = new Rect(p.x * Engine.ScreenWidth + pixelInset.x, Engine.ScreenHeight - y - height, width, height),
				image = texture != null ? texture.name : null };
		}
	}
}
