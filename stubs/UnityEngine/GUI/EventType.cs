// Stand-in for Unity's EventType: the kinds of GUI event that OnGUI is called for.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown,
		MouseUp,
		KeyDown,
		KeyUp,
		Repaint,
		Layout,
		Ignore,
		Used
	}
}
