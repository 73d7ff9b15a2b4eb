// Stand-in for Unity's EventType: the kinds of GUI event that OnGUI is called for.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		KeyDown = 4,
		KeyUp = 5,
		Repaint = 7,
		Layout = 8,
		Ignore = 11,
		Used = 12
	}
}
