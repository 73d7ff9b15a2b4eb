// Stand-in for Unity's GUIText: a text at its transform's viewport position, offset in pixels.
namespace UnityEngine
{
	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Vector2 pixelOffset;
		Material fontMaterial;

		public Material material
		{
			get
			{
				if (fontMaterial == null)
					fontMaterial = new Material();
				return fontMaterial;
			}
		}

		// anchored at its upper left corner, one line high
		internal override ScreenItem ToScreenItem()
		{
			Vector3 p = transform.position;
			float x = p.x * Engine.ScreenWidth + pixelOffset.x;
			float y = Engine.ScreenHeight - (p.y * Engine.ScreenHeight + pixelOffset.y);
			return new ScreenItem { kind = "guitext", rect = new Rect(x, y, text.Length * GUIStyle.CharWidth, GUIStyle.LineHeight), text = text };
		}
	}
}
