// Stand-in for Unity's GUI event loop, the GUI part of Engine: queued clicks and keys, the OnGUI passes, the recorded screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class Engine
	{
		static List<Event> guiEvents = new List<Event>();
		static List<ScreenItem> screen = new List<ScreenItem>();
		static List<ScreenItem> drawing;
		static Dictionary<MonoBehaviour, int> guiScopes = new Dictionary<MonoBehaviour, int>();
		static Dictionary<MonoBehaviour, int> guiDepths = new Dictionary<MonoBehaviour, int>();
		// the control that takes the current MouseDown
		internal static int clickTarget;

		// What the last Repaint drew, in drawing order: the GUIText and GUITexture components, then the OnGUI controls.
		public static IList<ScreenItem> Screen
		{
			get { return screen; }
		}

		// A click of a mouse button (0 left, 1 right) at a GUI point (top-left origin): a MouseDown then a MouseUp there.
		public static void Click(float x, float y, int button = 0)
		{
			Input.mousePositionValue = new Vector3(x, ScreenHeight - y, 0);
			Input.PressMouse(button);
			QueueGUIEvent(EventType.MouseDown, KeyCode.None, '\0');
			QueueGUIEvent(EventType.MouseUp, KeyCode.None, '\0');
		}

		// Typed text: a KeyDown a character.
		public static void Type(string text)
		{
			foreach (char c in text)
				QueueGUIEvent(EventType.KeyDown, KeyCode.None, c);
		}

		// A key pressed and let go.
		static partial void QueueGUIKey(KeyCode key, char character)
		{
			QueueGUIEvent(EventType.KeyDown, key, character);
			QueueGUIEvent(EventType.KeyUp, key, character);
		}

		static void QueueGUIEvent(EventType type, KeyCode key, char character)
		{
			guiEvents.Add(new Event(type, MouseGUIPosition(), key, character));
		}

		static Vector2 MouseGUIPosition()
		{
			return new Vector2(Input.mousePositionValue.x, ScreenHeight - Input.mousePositionValue.y);
		}

		static partial void RunGUI()
		{
			List<Event> events = new List<Event>(guiEvents);
			guiEvents.Clear();
			foreach (Event e in events)
			{
				EventType type = e.type;
				if (type == EventType.MouseDown)
				{
					// the click goes to the topmost enabled control drawn under it
					Repaint();
					clickTarget = 0;
					foreach (ScreenItem item in screen)
						if (item.id != 0 && item.enabled && item.rect.Contains(e.position))
							clickTarget = item.id;
				}
				Dispatch(e);
				if (type == EventType.MouseUp)
					GUIUtility.hotControl = 0;
			}
			Repaint();
			Event.current = null;
		}

		static partial void ResetGUI()
		{
			guiEvents.Clear();
			screen = new List<ScreenItem>();
			guiScopes.Clear();
			guiDepths.Clear();
			clickTarget = 0;
			Event.current = null;
			GUI.Reset();
			GUIUtility.hotControl = 0;
			GUIUtility.keyboardControl = 0;
			GUIUtility.stateObjects.Clear();
		}

		static void Repaint()
		{
			drawing = new List<ScreenItem>();
			// GUITexture and GUIText components draw before OnGUI, the nearer (higher z) on top
			foreach (GUIElement element in Object.FindObjectsOfType<GUIElement>().OrderBy(g => g.transform.position.z))
				if (element.enabled && element.gameObject.activeInHierarchy)
					drawing.Add(element.ToScreenItem());
			Dispatch(new Event(EventType.Repaint, MouseGUIPosition(), KeyCode.None, '\0'));
			screen = drawing;
			drawing = null;
		}

		// OnGUI of each live behaviour that declares it: a Layout pass, then the event itself. Behaviours draw
		// from the highest GUI.depth down, and take input from the lowest up, until the event is used.
		static void Dispatch(Event e)
		{
			List<MonoBehaviour> order = LiveBehaviours().Where(b => FindMessage(b.GetType(), "OnGUI") != null).OrderByDescending(GUIDepth).ToList();
			bool input = e.type != EventType.Repaint;
			if (input)
				order.Reverse();
			foreach (MonoBehaviour b in order)
			{
				if (e.type == EventType.Used)
					break;
				List<GUIWindow> windows = CallOnGUI(b, new Event(EventType.Layout, e.position, e.keyCode, e.character), null);
				CallOnGUI(b, e, input ? windows : null);
			}
		}

		// Windows run after OnGUI, or before it (windowsFirst, from the Layout pass) for input events.
		static List<GUIWindow> CallOnGUI(MonoBehaviour b, Event e, List<GUIWindow> windowsFirst)
		{
			Event.current = e;
			if (windowsFirst != null)
				GUI.RunWindows(windowsFirst, true);
			int scope;
			if (!guiScopes.TryGetValue(b, out scope))
				guiScopes[b] = scope = (guiScopes.Count + 1) * 100000;
			GUI.BeginOnGUI(scope, GUIDepth(b));
			SendTo(b, "OnGUI");
			guiDepths[b] = GUI.depth;
			List<GUIWindow> windows = GUI.windows;
			if (windowsFirst == null)
				GUI.RunWindows(windows, false);
			return windows;
		}

		static int GUIDepth(MonoBehaviour b)
		{
			int depth;
			guiDepths.TryGetValue(b, out depth);
			return depth;
		}

		// One control drawn by the Repaint pass; the mouse over it shows its tooltip.
		internal static void Record(string kind, Rect position, GUIContent content, GUIStyle style, bool on, int id)
		{
			if (!string.IsNullOrEmpty(content.tooltip) && position.Contains(Event.current.mousePosition))
				GUI.tooltip = content.tooltip;
			Vector2 at = GUIUtility.GUIToScreenPoint(new Vector2(position.x, position.y));
			Texture image = content.image != null ? content.image : style != null ? style.normal.background : null;
			drawing.Add(new ScreenItem {
				kind = kind,
				rect = new Rect(at.x, at.y, position.width, position.height),
				text = content.text,
				image = image != null ? image.name : null,
				style = style != null ? style.name : null,
				name = id != 0 && id == GUIUtility.lastControlID ? GUIUtility.lastControlName : null,
				tooltip = content.tooltip,
				on = on,
				enabled = GUI.enabled,
				id = id
			});
		}
	}
}
