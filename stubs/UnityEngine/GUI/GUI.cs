// Stand-in for Unity's GUI: immediate-mode controls at given rects; each Repaint records what they draw as the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool enabled = true;
		public static int depth;
		internal static string nextControlName;
		// the absolute position of the current group's origin
		internal static Vector2 origin;
		internal static List<GUIWindow> windows = new List<GUIWindow>();
		internal static int focusedWindow;
		static Stack<Vector2> origins = new Stack<Vector2>();
		static GUISkin currentSkin;
		static GUISkin defaultSkin;
		static string currentTooltip;
		static int scope;

		public static GUISkin skin
		{
			get
			{
				if (currentSkin == null)
				{
					if (defaultSkin == null)
						defaultSkin = ScriptableObject.CreateInstance<GUISkin>();
					currentSkin = defaultSkin;
				}
				return currentSkin;
			}
			set { currentSkin = value; }
		}

		public static string tooltip
		{
			get { return currentTooltip != null ? currentTooltip : string.Empty; }
			set { currentTooltip = value; }
		}

		public static void Label(Rect position, string text)
		{
			Label(position, new GUIContent(text), skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Label(position, new GUIContent(text), style);
		}

		public static void Label(Rect position, Texture image)
		{
			Label(position, new GUIContent(image), skin.label);
		}

		public static void Label(Rect position, Texture image, GUIStyle style)
		{
			Label(position, new GUIContent(image), style);
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Show("label", position, content, style);
		}

		public static void Box(Rect position, Texture image, GUIStyle style)
		{
			Show("box", position, new GUIContent(image), style);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Show("texture", position, new GUIContent(image), null);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			// The scale mode is ignored here and the texture is recorded at the rect as given, but
			// Unity fits, crops or stretches the image inside the rect according to ScaleMode.
			DrawTexture(position, image);
		}

		public static bool Button(Rect position, Texture image)
		{
			return Button(position, new GUIContent(image), skin.button);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, new GUIContent(text), style);
		}

		internal static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return DoControl("button", position, content, style, false);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return Toggle(position, value, new GUIContent(text), skin.toggle);
		}

		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			return DoControl("toggle", position, content, style, value) ? !value : value;
		}

		public static int Toolbar(Rect position, int selected, GUIContent[] contents, GUIStyle style)
		{
			float width = position.width / contents.Length;
			for (int i = 0; i < contents.Length; i++)
				if (DoControl("toolbar", new Rect(position.x + i * width, position.y, width, position.height), contents[i], style, i == selected))
					selected = i;
			return selected;
		}

		public static string TextField(Rect position, string text)
		{
			return TextField(position, text, skin.textField);
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			return DoTextField("textfield", position, text, '\0', style);
		}

		public static string PasswordField(Rect position, string password, char maskChar)
		{
			return PasswordField(position, password, maskChar, skin.textField);
		}

		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style)
		{
			return DoTextField("password", position, password, maskChar, style);
		}

		public static void SetNextControlName(string name)
		{
			nextControlName = name;
		}

		/// <summary>
		/// The group only shifts the origin of later controls here and nothing is clipped, but
		/// Unity also clips everything drawn inside a group to its rect.
		/// </summary>
		public static void BeginGroup(Rect position)
		{
			origins.Push(origin);
			origin += new Vector2(position.x, position.y);
		}

		public static void BeginGroup(Rect position, Texture image)
		{
			Show("group", position, new GUIContent(image), GUIStyle.none);
			BeginGroup(position);
		}

		public static void BeginGroup(Rect position, GUIStyle style)
		{
			BeginGroup(position, string.Empty, style);
		}

		public static void BeginGroup(Rect position, string text, GUIStyle style)
		{
			Show("group", position, new GUIContent(text), style);
			BeginGroup(position);
		}

		public static void EndGroup()
		{
			origin = origins.Pop();
		}

		// The window function runs after OnGUI for Layout and Repaint (so windows draw on top) and,
		// for input events, before it (so windows take input first), as Unity's window list does.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			return Window(id, clientRect, func, new GUIContent(text), skin.window);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			return Window(id, clientRect, func, new GUIContent(text), style);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
		{
			// a window's control ids follow its owner's: 10000 apart, the first its own
			windows.Add(new GUIWindow { id = id, rect = clientRect, func = func, content = content, style = style,
				skin = skin, enabled = enabled, scope = scope + (windows.Count + 1) * 10000 });
			// The rect comes back unchanged here, but Unity returns the window's rect as moved by
			// any dragging done through GUI.DragWindow.
			return clientRect;
		}

		public static void FocusWindow(int windowID)
		{
			focusedWindow = windowID;
		}

		internal static void Show(string kind, Rect position, GUIContent content, GUIStyle style)
		{
			if (Event.current.type == EventType.Repaint)
				Engine.Record(kind, position, content, style, false, 0);
		}

		// A button-like control: takes the MouseDown over it and answers true on the MouseUp that follows over it.
		internal static bool DoControl(string kind, Rect position, GUIContent content, GUIStyle style, bool on)
		{
			// GUI.enabled is never checked here, so a control reacts to clicks even while
			// disabled, but a disabled control in Unity ignores input.
			int id = GUIUtility.GetControlID(FocusType.Passive);
			Event e = Event.current;
			switch (e.GetTypeForControl(id))
			{
				case EventType.MouseDown:
					if (position.Contains(e.mousePosition))
					{
						GUIUtility.hotControl = id;
						e.Use();
					}
					break;
				case EventType.MouseUp:
					if (GUIUtility.hotControl == id)
					{
						GUIUtility.hotControl = 0;
						e.Use();
						return position.Contains(e.mousePosition);
					}
					break;
				case EventType.Repaint:
					Engine.Record(kind, position, content, style, on, id);
					break;
			}
			return false;
		}

		static string DoTextField(string kind, Rect position, string text, char maskChar, GUIStyle style)
		{
			int id = GUIUtility.GetControlID(FocusType.Keyboard);
			Event e = Event.current;
			switch (e.GetTypeForControl(id))
			{
				case EventType.MouseDown:
					if (position.Contains(e.mousePosition))
					{
						GUIUtility.keyboardControl = id;
						e.Use();
					}
					break;
				case EventType.KeyDown:
					if (GUIUtility.keyboardControl != id)
						break;
					// Only Backspace and typed characters are handled here, and text is always
					// added or removed at the end, but Unity's text fields also move a cursor,
					// select text and handle other editing keys.
					if (e.keyCode == KeyCode.Backspace)
					{
						if (text.Length > 0)
							text = text.Substring(0, text.Length - 1);
						e.Use();
					}
					else if (e.character != '\0')
					{
						text += e.character;
						e.Use();
					}
					break;
				case EventType.Repaint:
					Engine.Record(kind, position, new GUIContent(maskChar == '\0' ? text : new string(maskChar, text.Length)), style, false, id);
					break;
			}
			return text;
		}

		// Each OnGUI call starts with Unity's fresh GUI state; its control ids count up from scope.
		internal static void BeginOnGUI(int scope, int depth)
		{
			GUI.scope = scope;
			GUI.depth = depth;
			currentSkin = null;
			enabled = true;
			currentTooltip = null;
			nextControlName = null;
			windows = new List<GUIWindow>();
			origin = Vector2.zero;
			origins.Clear();
			GUIUtility.nextControlID = scope + 1;
			GUILayoutUtility.BeginRoot(new Rect(0, 0, Engine.ScreenWidth, Engine.ScreenHeight), true);
		}

		// Windows draw in the order they were called, the focused one last; input goes the other way round.
		internal static void RunWindows(List<GUIWindow> list, bool input)
		{
			List<GUIWindow> order = list.FindAll(w => w.id != focusedWindow);
			order.AddRange(list.FindAll(w => w.id == focusedWindow));
			if (input)
				order.Reverse();
			foreach (GUIWindow w in order)
			{
				currentSkin = w.skin;
				enabled = w.enabled;
				origin = Vector2.zero;
				origins.Clear();
				GUIUtility.nextControlID = w.scope;
				DoControl("window", w.rect, w.content, w.style, false);
				BeginGroup(w.rect);
				GUILayoutUtility.BeginRoot(new Rect(0, 0, w.rect.width, w.rect.height), true);
				try
				{
					w.func(w.id);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		internal static void Reset()
		{
			defaultSkin = null;
			focusedWindow = 0;
		}
	}
}
