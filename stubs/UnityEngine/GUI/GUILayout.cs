// Stand-in for Unity's GUILayout: the GUI controls placed one after another in areas and groups.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption { width = width };
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption { height = height };
		}

		public static GUILayoutOption ExpandHeight(bool expand)
		{
			return new GUILayoutOption { expandHeight = expand };
		}

		public static void BeginArea(Rect screenRect)
		{
			GUI.BeginGroup(screenRect);
			GUILayoutUtility.BeginRoot(new Rect(0, 0, screenRect.width, screenRect.height), false);
		}

		public static void BeginArea(Rect screenRect, GUIStyle style)
		{
			GUI.Show("area", screenRect, GUIContent.none, style);
			BeginArea(screenRect);
		}

		public static void EndArea()
		{
			GUILayoutUtility.EndRoot();
			GUI.EndGroup();
		}

		public static void BeginHorizontal()
		{
			GUILayoutUtility.BeginGroup(true);
		}

		public static void EndHorizontal()
		{
			GUILayoutUtility.EndGroup();
		}

		public static void BeginVertical()
		{
			GUILayoutUtility.BeginGroup(false);
		}

		public static void EndVertical()
		{
			GUILayoutUtility.EndGroup();
		}

		// The contents are offset by the scroll position, which nothing here changes.
		public static Vector2 BeginScrollView(Vector2 scrollPosition)
		{
			GUILayoutUtility.BeginGroup(false);
			// The scroll view draws no scrollbars and clips nothing here, but Unity clips the
			// contents to the view and shows scrollbars when they overflow.
			GUI.BeginGroup(new Rect(-scrollPosition.x, -scrollPosition.y, 0, 0));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			GUI.EndGroup();
			GUILayoutUtility.EndGroup();
		}

		public static void Space(float pixels)
		{
			GUILayoutUtility.Space(pixels);
		}

		/// <summary>
		/// This takes no room here, but in Unity a flexible space takes up the spare room in its
		/// group and pushes the controls after it apart.
		/// </summary>
		public static void FlexibleSpace()
		{
		}

		public static void Label(string text, GUIStyle style)
		{
			Label(new GUIContent(text), style);
		}

		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options)
		{
			Label(new GUIContent(image), style, options);
		}

		internal static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Label(GUILayoutUtility.Place(style, options), content, style);
		}

		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Show("box", GUILayoutUtility.Place(style, options), content, style);
		}

		public static bool Button(string text, GUIStyle style)
		{
			return Button(new GUIContent(text), style);
		}

		public static bool Button(GUIContent content, GUIStyle style)
		{
			return GUI.Button(GUILayoutUtility.Place(style, null), content, style);
		}

		public static bool Toggle(bool value, string text, GUIStyle style)
		{
			return Toggle(value, new GUIContent(text), style);
		}

		public static bool Toggle(bool value, GUIContent content, GUIStyle style)
		{
			return GUI.Toggle(GUILayoutUtility.Place(style, null), value, content, style);
		}

		public static string TextField(string text, GUIStyle style)
		{
			return GUI.TextField(GUILayoutUtility.Place(style, null), text, style);
		}

		public static string PasswordField(string password, char maskChar, GUIStyle style)
		{
			return GUI.PasswordField(GUILayoutUtility.Place(style, null), password, maskChar, style);
		}

		public static int Toolbar(int selected, GUIContent[] contents, GUIStyle style)
		{
			return SelectionGrid("toolbar", selected, contents, contents.Length, style);
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style)
		{
			return SelectionGrid(selected, System.Array.ConvertAll(texts, text => new GUIContent(text)), xCount, style);
		}

		public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			return SelectionGrid("grid", selected, contents, xCount, style);
		}

		// Each row of cells is a horizontal group.
		static int SelectionGrid(string kind, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			for (int i = 0; i < contents.Length; i++)
			{
				if (i % xCount == 0)
				{
					if (i > 0)
						EndHorizontal();
					BeginHorizontal();
				}
				if (GUI.DoControl(kind, GUILayoutUtility.Place(style, null), contents[i], style, i == selected))
					selected = i;
			}
			if (contents.Length > 0)
				EndHorizontal();
			return selected;
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style)
		{
			return GUI.Window(id, screenRect, func, text, style);
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, GUIStyle style)
		{
			return GUI.Window(id, screenRect, func, content, style);
		}
	}
}
