// Stand-in for Unity's GUISkin: the styles GUI controls use when they are given none.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Knows six styles only, found case-insensitively; other names, even ones Unity's skin
	/// defines, give null here.
	/// </summary>
	public class GUISkin : ScriptableObject
	{
		internal GUIStyle box = new GUIStyle { name = "box" };
		internal GUIStyle button = new GUIStyle { name = "button" };
		internal GUIStyle toggle = new GUIStyle { name = "toggle" };
		internal GUIStyle label = new GUIStyle { name = "label" };
		internal GUIStyle textField = new GUIStyle { name = "textfield" };
		internal GUIStyle window = new GUIStyle { name = "window" };
		public GUISettings settings = new GUISettings();

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle style in new GUIStyle[] { box, button, toggle, label, textField, window })
				if (string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
					return style;
			return null;
		}
	}
}
