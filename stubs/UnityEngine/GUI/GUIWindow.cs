// Stand-in for Unity's internal GUIWindow: a window that GUI.Window registered during an OnGUI call.
namespace UnityEngine
{
	internal class GUIWindow
	{
		public int id;
		public Rect rect;
		public GUI.WindowFunction func;
		public GUIContent content;
		public GUIStyle style;
		// the GUI state when GUI.Window was called, which the window function runs with
		public GUISkin skin;
		public bool enabled;
		// the first control id of the window (the window's own)
		public int scope;
	}
}
