// Stand-in for Unity's GUILayoutUtility: the rects of GUILayout controls, from the plain stacking of GUILayoutGroup.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUILayoutUtility
	{
		static Stack<GUILayoutGroup> groups = new Stack<GUILayoutGroup>();
		static Rect lastRect;

		public static Rect GetRect(GUIContent content, GUIStyle style)
		{
			return Place(style, null);
		}

		public static Rect GetLastRect()
		{
			return lastRect;
		}

		// A control takes its style's fixed size, else its options' size, else the group's width by one line.
		internal static Rect Place(GUIStyle style, GUILayoutOption[] options)
		{
			GUILayoutGroup group = groups.Peek();
			float width = group.rect.width;
			float height = GUIStyle.LineHeight;
			if (options != null)
			{
				foreach (GUILayoutOption option in options)
				{
					if (option.width >= 0)
						width = option.width;
					if (option.height >= 0)
						height = option.height;
					if (option.expandHeight)
						height = group.rect.height;
				}
			}
			if (style.fixedWidth > 0)
				width = style.fixedWidth;
			if (style.fixedHeight > 0)
				height = style.fixedHeight;
			lastRect = group.Next(width, height);
			return lastRect;
		}

		internal static void Space(float pixels)
		{
			groups.Peek().used += pixels;
		}

		// The root of an OnGUI call, an area or a window: a vertical group at the origin.
		internal static void BeginRoot(Rect rect, bool fresh)
		{
			if (fresh)
				groups.Clear();
			groups.Push(new GUILayoutGroup(rect, false));
		}

		internal static void EndRoot()
		{
			groups.Pop();
		}

		// A group nested in the current one starts where its next control would, with the same room.
		internal static void BeginGroup(bool horizontal)
		{
			GUILayoutGroup parent = groups.Peek();
			Rect at = parent.Next(0, 0);
			groups.Push(new GUILayoutGroup(new Rect(at.x, at.y, parent.rect.width, parent.rect.height), horizontal));
		}

		internal static void EndGroup()
		{
			Rect used = groups.Pop().Used();
			groups.Peek().Next(used.width, used.height);
			lastRect = used;
		}
	}
}
