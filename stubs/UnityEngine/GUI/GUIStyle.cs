// Stand-in for Unity's GUIStyle: how a control looks; here its name, fixed size and plain text metrics.
namespace UnityEngine
{
	/// <summary>
	/// Sizes text at eight units a character and twenty high, ignoring font, padding and
	/// CalcHeight's width, where Unity measures the font and adds padding.
	/// </summary>
	public class GUIStyle
	{
		internal const float CharWidth = 8;
		internal const float LineHeight = 20;

		public static GUIStyle none = new GUIStyle { name = "none" };

		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset margin = new RectOffset();
		public RectOffset padding = new RectOffset();
		public RectOffset overflow = new RectOffset();
		public float fixedWidth;
		public float fixedHeight;

		internal GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = other.normal.Copy();
			margin = other.margin.Copy();
			padding = other.padding.Copy();
			overflow = other.overflow.Copy();
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}

		public static implicit operator GUIStyle(string str)
		{
			GUIStyle style = GUI.skin.FindStyle(str);
			return style != null ? style : none;
		}

		public Vector2 CalcSize(GUIContent content)
		{
			return new Vector2(content.text.Length * CharWidth, LineHeight);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			return LineHeight;
		}

		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
			if (Event.current.type == EventType.Repaint)
				Engine.Record("draw", position, content, this, on, GUIUtility.lastControlID);
		}
	}
}
