// Stand-in for what Unity shows on the screen: one thing the last Repaint drew, as the Player prints it and tests read it.
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class ScreenItem
	{
		// label, button, toggle, textfield, password, box, texture, group, area, window, grid, toolbar, draw (GUIStyle.Draw), guitext, guitexture
		public string kind;
		// absolute GUI rect: pixels from the top-left corner of the screen
		public Rect rect;
		public string text = string.Empty;
		// the name of the texture shown: the content's image, else the style's background
		public string image;
		public string style;
		// the control's name given by GUI.SetNextControlName
		public string name;
		public string tooltip;
		// a toggle's state; the selected cell of a grid or toolbar
		public bool on;
		public bool enabled = true;
		internal int id;

		public override string ToString()
		{
			StringBuilder s = new StringBuilder();
			s.AppendFormat(CultureInfo.InvariantCulture, "{0} \"{1}\" [{2},{3} {4}x{5}]", kind, text.Replace("\n", "\\n"), rect.x, rect.y, rect.width, rect.height);
			if (!string.IsNullOrEmpty(image))
				s.Append(" image=").Append(image);
			if (!string.IsNullOrEmpty(style))
				s.Append(" style=").Append(style);
			if (!string.IsNullOrEmpty(name))
				s.Append(" name=").Append(name);
			if (on)
				s.Append(" on");
			if (!string.IsNullOrEmpty(tooltip))
				s.Append(" tooltip=\"").Append(tooltip).Append('"');
			if (!enabled)
				s.Append(" disabled");
			return s.ToString();
		}
	}
}
