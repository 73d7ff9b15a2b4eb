// Stand-in for Unity's Event: the GUI event that the current OnGUI call handles.
namespace UnityEngine
{
	public class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; internal set; }
		public KeyCode keyCode { get; private set; }
		internal char character;
		// the mouse in absolute GUI coordinates; mousePosition is relative to the current group
		internal Vector2 position;

		internal Event(EventType type, Vector2 position, KeyCode keyCode, char character)
		{
			this.type = type;
			this.position = position;
			this.keyCode = keyCode;
			this.character = character;
		}

		public Vector2 mousePosition
		{
			get { return GUIUtility.ScreenToGUIPoint(position); }
		}

		public void Use()
		{
			type = EventType.Used;
		}

		// Mouse events reach only the hot control while there is one; a MouseDown reaches only the
		// topmost enabled control under the mouse, which Engine found from the screen drawn before it.
		public EventType GetTypeForControl(int controlID)
		{
			if (controlID == GUIUtility.hotControl)
				return type;
			switch (type)
			{
				case EventType.MouseDown:
					return GUI.enabled && controlID == Engine.clickTarget ? type : EventType.Ignore;
				case EventType.MouseUp:
				case EventType.KeyDown:
				case EventType.KeyUp:
					return GUI.enabled && GUIUtility.hotControl == 0 ? type : EventType.Ignore;
			}
			return type;
		}
	}
}
