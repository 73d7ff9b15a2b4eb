// Stand-in for Unity's GUIContent: the text, image and tooltip a control shows.
namespace UnityEngine
{
	/// <summary>
	/// The texture-only constructor is internal here, while Unity's is public, so code outside this
	/// assembly cannot call it.
	/// </summary>
	public class GUIContent
	{
		public static readonly GUIContent none = new GUIContent(string.Empty);

		internal string text = string.Empty;
		internal Texture image;
		internal string tooltip = string.Empty;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}

		internal GUIContent(Texture image)
		{
			this.image = image;
		}

		public GUIContent(Texture image, string tooltip)
		{
			this.image = image;
			this.tooltip = tooltip;
		}

		public GUIContent(GUIContent src)
		{
			text = src.text;
			image = src.image;
			tooltip = src.tooltip;
		}
	}
}
